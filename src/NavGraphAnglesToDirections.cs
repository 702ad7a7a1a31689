/*
 * Builds up to eight direction vectors by accumulating the nav graph's angle steps and rotating
 * the right vector about the z axis, then draws them as gizmo lines.
 */
using Belmera.Game.NavGraph;
using UnityEngine;

public class NavGraphAnglesToDirections : MonoBehaviour
{
    [SerializeField] private NavGraphSettings navGraphSettings;
    [SerializeField] private Vector3[] directions;

    void Start()
    {
        directions = new Vector3[8];

        Vector3 direction = Vector3.right;

        float angle = 0;

        for (int i = 0; i < navGraphSettings.PossibleDirections.Length; i++)
        {
            // Angles accumulate, so steps of 45 give directions at 45, 90, and so on up to 360
            // degrees, the last equal to the right vector.
            angle += navGraphSettings.PossibleDirections[i];

            Quaternion quaternion = Quaternion.AngleAxis(angle, Vector3.forward);

            direction = quaternion * Vector3.right;

            directions[i] = direction;
        }
    }

    private void OnDrawGizmos()
    {
        foreach (Vector3 vector3 in directions)
        {
            Debug.DrawLine(Vector3.zero, vector3 * 10);
        }
    }
}
