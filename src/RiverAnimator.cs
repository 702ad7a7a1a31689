/*
 * Animates river segments in a shared material: resource i in riverResources drives the shader
 * float named _Flow followed by i + 1. A coroutine raises that float from zero past one when the
 * resource changes, and all of them are reset to zero on disable.
 */
using System.Collections;
using System.Collections.Generic;
using Belmera.Common.Events;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class RiverAnimator : MonoBehaviour
{
    [SerializeField] private float flowSpeed = 0.05f;
    [SerializeField] private List<Resource> riverResources;
    [SerializeField] private Material material;

    private void OnEnable()
    {
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceValueEvent);
    }

    private void OnResourceValueEvent(ResourceValueEvent resourceValueEvent)
    {
        for (int i = 0; i < riverResources.Count; i++)
        {
            if (resourceValueEvent.Target.Resource == riverResources[i])
            {
                AnimateRiver(i);
            }
        }
    }

    void AnimateRiver(int indx)
    {
        StartCoroutine(Flow(indx + 1));
    }

    IEnumerator Flow(int indx)
    {
        float flow = 0;
        string num = indx.ToString();

        while (flow < 1)
        {
            // With flowSpeed 0.05 the value reaches 1 after 20 fixed steps; with other step sizes
            // the last write may exceed 1.
            flow += flowSpeed;
            material.SetFloat("_Flow" + num, flow);
            yield return new WaitForFixedUpdate();
        }
    }

    private void OnDisable()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceValueEvent);
        for (int i = 0; i < riverResources.Count; i++)
        {
            string num = (i + 1).ToString();
            material.SetFloat("_Flow" + num, 0);
        }
    }
}
