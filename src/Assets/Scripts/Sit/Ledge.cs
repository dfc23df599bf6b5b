/*
 * Each frame, sets ledgeDetected when a circle of the given radius around ledgeCheck touches any
 * collider on the Wall layer. The same circle is drawn as a red gizmo.
 */
using UnityEngine;

public class Ledge : MonoBehaviour
{
    [SerializeField] private float radius;
    [SerializeField] private Transform ledgeCheck;
    [SerializeField] private LayerMask Wall;
    [SerializeField] private Playertest playertest;
    [HideInInspector] public bool ledgeDetected;
    private void Awake()
    {
        // Replaces any Playertest assigned in the inspector with the one on this object.
        playertest = GetComponent<Playertest>();
    }
    void Update()
    {
        CheckLedgeWall();
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(ledgeCheck.position, radius);
    }
    private void CheckLedgeWall()
    {
        // The Collider2D result becomes a bool: true when any overlap is found.
        ledgeDetected = Physics2D.OverlapCircle(ledgeCheck.position,radius, Wall);
    }
}
