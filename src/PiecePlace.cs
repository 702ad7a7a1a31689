/*
 * Draws a wire sphere with a radius of half a unit at the object's position in the editor's Scene
 * view.
 */
using UnityEngine;

public class PiecePlace : MonoBehaviour
{
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position, 0.5f);
    }
}
