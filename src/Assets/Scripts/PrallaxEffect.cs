/*
 * Moves a background layer by a share of the camera's movement. Each frame its position is its
 * start position plus the camera position minus that start, times parallaxFactor. It keeps its
 * original z.
 */
using UnityEngine;

public class PrallaxEffect : MonoBehaviour
{
    public Camera cam;
    public Transform followTarget;
    private Vector2 startingPostion;

    float staringZ;

    /// <summary>
    /// Measured from this object's starting position, not from where the camera started.
    /// </summary>
    private Vector2 camMoveSinceStart => (Vector2)cam.transform.position - startingPostion;
    float zDistanceFromTarger => transform.position.z - followTarget.transform.position.z;
    float clippingPlane => cam.transform.position.z + (zDistanceFromTarger > 0 ? cam.farClipPlane : cam.nearClipPlane);
    /// <summary>
    /// Example: with the camera at z -10, farClipPlane 1000 and the layer 20 behind the target, the
    /// factor is 20/990, about 0.02, so it moves about 2% of the camera's travel.
    /// </summary>
    float parallaxFactor => Mathf.Abs(zDistanceFromTarger) / clippingPlane;
    private void Start()
    {
        startingPostion = transform.position;
        staringZ = transform.position.z;
    }

    private void Update()
    {
        Vector2 newPos = startingPostion + camMoveSinceStart * parallaxFactor;
        transform.position = new Vector3(newPos.x, newPos.y, staringZ);

    }
}
