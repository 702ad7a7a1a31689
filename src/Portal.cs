/*
 * Toggles units through a portal: the first touch of a PortalableUnit calls Enter and the next
 * calls Exit. The record is kept in a static list shared by every Portal, so leaving through a
 * different portal still counts as an exit.
 */
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour
{
    [SerializeField] private int maxSpeed = 8;
    [SerializeField] private ParticleSystem particle;

    static List<PortalableUnit> workers = new List<PortalableUnit>();
    static float oldSpeed;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        PortalableUnit portalable = collision.gameObject.GetComponent<PortalableUnit>();

        if (portalable)
        {
            if (particle)
            {
                particle.Play();
            }

            if (workers.Contains(portalable))
            {
                workers.Remove(portalable);
                portalable.Exit();
            }
            else
            {
                workers.Add(portalable);
                portalable.Enter();
            }
        }
    }
}
