/*
 * Keeps units in portal mode only while they overlap this trigger, calling Enter on entry and Exit
 * on leaving, without the shared list that Portal keeps.
 */
using UnityEngine;

public class PortalFilled : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        PortalableUnit portalable = collision.gameObject.GetComponent<PortalableUnit>();

        if (portalable)
        {
            portalable.Enter();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        PortalableUnit portalable = collision.gameObject.GetComponent<PortalableUnit>();

        if (portalable)
        {
            portalable.Exit();
        }
    }
}
