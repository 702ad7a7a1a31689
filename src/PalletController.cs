/*
 * Drives a pallet animator from the events of the producer component on the same object. Start
 * waits frame by frame until the producer has a production point. It then takes the Animator on
 * that point's first child, caches the producer's out and base nav points, and only then
 * subscribes to producer events. Each event works out again whether a nav path joins the two
 * points, and that decides whether completion and progress updates reach the animator.
 */
using Belmera.Common.Events;
using Belmera.Game.LevelObject.Components.Producer.ObjectProducer;
using Belmera.Game.NavGraph;
using Belmera.Utils.Singleton;
using System.Collections;
using UnityEngine;

public class PalletController : MonoBehaviour
{
    private ObjectProducerComponent objectProducer;

    private Animator palletAnimator;

    private NavGraphPoint palletPoint;

    private NavGraphPoint basePoint;

    private bool isUnlocked;
    private IEnumerator Start()
    {
        objectProducer = GetComponent<ObjectProducerComponent>();

        // Polls each frame because the animator and nav points below are all read through the
        // producer and need its production point to be set.
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (objectProducer.GetProductionPoint() == null);

        var conveyorAnimator = objectProducer.GetProductionPoint().transform.GetChild(0);
        palletAnimator = conveyorAnimator.GetComponent<Animator>();
        palletAnimator.Play("idle");

        palletPoint = objectProducer.OutPosition;

        basePoint = objectProducer.BasePosition;

        SceneSingleton<EventManager>.Instance.AddEventListener<ObjectProducerEvent>(OnProducerComponentEvent);
    }

    private void OnProducerComponentEvent(ObjectProducerEvent obj)
    {
        // The listener receives ObjectProducerEvent from other producers as well, and it ignores
        // them here.
        if (obj.Target != objectProducer)
        {
            return;
        }

        // A path cost of float.MaxValue means there is no path between the pallet and base points,
        // which leaves the pallet locked.
        isUnlocked = SceneSingleton<NavGraph>.Instance.GetPath(palletPoint.AffectedEdges, basePoint.AffectedEdges) < float.MaxValue;

        switch (obj.EventSubtype)
        {
            case ObjectProducerEventType.ProductionStarted:
                palletAnimator.Play("work");
                break;
            case ObjectProducerEventType.ProductionCompeted:
                if (!isUnlocked)
                {
                    break;
                }
                palletAnimator.Play("work end");
                palletAnimator.SetFloat("WorkProgress", 0);
                break;

            case ObjectProducerEventType.ProductionStateChanged:
                if (!isUnlocked)
                {
                    break;
                }
                // Progress updates start the work animation only from idle, so a work state that
                // is already running is not restarted.
                if (palletAnimator.GetCurrentAnimatorStateInfo(0).IsName("idle"))
                {
                    palletAnimator.Play("work");
                }
                palletAnimator.SetFloat("WorkProgress", objectProducer.Progress);
                break;
        }
    }

    /// <summary>
    /// Resets the pallet animator to idle, once Start has found it, and unsubscribes, since the
    /// event manager may already be gone during scene teardown.
    /// </summary>
    private void OnDestroy()
    {
        if (palletAnimator != null)
        {
            palletAnimator.Play("idle");
        }
        SceneSingleton<EventManager>.Instance?.RemoveEventListener<ObjectProducerEvent>(OnProducerComponentEvent);
    }
}
