/*
 * Draws an editor wire sphere at this object with the CircleCollider2D's radius, scaled by the x
 * local scale.
 */
using UnityEngine;

public class CircleGizmo : MonoBehaviour
{
    private CircleCollider2D collider;
    private float radius;
    private void OnDrawGizmos()
    {
        // Collider and radius are cached on the first draw, so later scale or radius changes are
        // not picked up.
        if(!collider)
        {
            collider = GetComponent<CircleCollider2D>();
            radius = collider.radius * transform.localScale.x;
        }
        Gizmos.DrawWireSphere(transform.position, radius);       
    }
}
