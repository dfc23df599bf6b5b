/*
 * Gives a Rigidbody2D a timed push. Knockback sets the velocity once and records when it ends,
 * Update zeroes the velocity after knockbackDuration, and calls made during an active knockback
 * are ignored.
 */
using UnityEngine;

public class KnockBlack : MonoBehaviour
{
    [SerializeField] private float knockbackDuration = 0.5f;
    private float knockbackEndTime;
    private Rigidbody2D rb;

    private bool isKnockedBack = false;
    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }
    private void Update()
    {
        if (isKnockedBack && Time.time >= knockbackEndTime)
        {
            isKnockedBack = false;
            // Both axes are zeroed, so any vertical motion left at that moment also stops.
            rb.velocity = Vector2.zero;
        }
    }

    public void Knockback(Vector2 direction, float force)
    {
        Debug.Log("Knockback called");
        if (!isKnockedBack)
        {
            isKnockedBack = true;
            knockbackEndTime = Time.time + knockbackDuration;
            // Example: direction (3,4) with force 10 gives velocity (6,8), because only the
            // direction is normalized.
            rb.velocity = direction.normalized * force;
        }
    }


}
