/*
 * Grants level bonuses whose strength grows with the number of hidden objects found. The found
 * count is tallied on enable, refreshed on each resource change for a hidden object, and divided
 * by n to pick a tier index. When a level condition listed in the config's BonusTriggers fires,
 * that tier's speed and work-speed bonuses are activated. The indicator is then shown and every
 * BonusButton's cooldown is reduced by the tier's factor.
 */
using System.Collections.Generic;
using System.Linq;
using Level.Bonuses;
using Belmera.Common.Events;
using Belmera.Game.Bonuses;
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using UnityEngine;

public class PassiveBonusController : MonoBehaviour
{
    [Header("Бонусы, срабатывающие при выволении условия")]
    [SerializeField] private List<Bonus> speedBonuses;

    [SerializeField] private List<Bonus> workSpeedBonuses;
    [Header("Коэффициент ускорения восстановления бонусов")]
    [SerializeField] private List<float> cooldownResuceFactor;
    [Header("Каждые N объектов будут усиливать бонус")]
    [SerializeField] private int n;
    [SerializeField] private List<Resource> hiddenObjects;
    [SerializeField] private GameObject taskCompletedIndicator;
    private int objectsCount;
    private int indx;

    private void OnEnable()
    {
        objectsCount = 0;
        indx = 0;
        
        EventManager.Instance.AddEventListener<ResourceValueEvent>(OnResourceChange);
        EventManager.Instance.AddEventListener<LevelConditionEvent>(OnLevelConditionEvent);

        foreach (Resource hiddenObject in hiddenObjects)
        {
            if (Belmera.Game.Level.Level.Instance.GetResourceCount(hiddenObject) > 0)
            {
                objectsCount++;
                // With n = 3, finding 0 to 2 objects gives tier 0 and 3 to 5 gives tier 1. n must
                // be above zero, and each of the three lists needs an entry for every reachable
                // tier.
                indx = objectsCount / n;
            }
        }
    }

    private void OnLevelConditionEvent(LevelConditionEvent obj)
    {
        // Conditions not listed as bonus triggers are ignored.
        if (!(Belmera.Game.Level.Level.Instance.LevelConfig as Level.ValderaLevelConfig).BonusTriggers.Contains(obj.Target)) return;

        speedBonuses[indx].Activate();
        workSpeedBonuses[indx].Activate();
        taskCompletedIndicator.SetActive(true);

        foreach (BonusButton runnerSpeedBonusButton in FindObjectsOfType<BonusButton>())
        {
            runnerSpeedBonusButton.ReduceCooldown(cooldownResuceFactor[indx]);
        }
    }

    private void OnResourceChange(ResourceValueEvent obj)
    {
        // The count is taken anew from the found objects, so repeat events for the same resource do
        // not advance the tier.
        if (!hiddenObjects.Contains(obj.Target.Resource)) return;

        objectsCount = hiddenObjects.Count(hiddenObject => Belmera.Game.Level.Level.Instance.GetResourceCount(hiddenObject) > 0);
        indx = objectsCount / n;
    }

    private void OnDisable()
    {
        EventManager.Instance?.RemoveEventListener<ResourceValueEvent>(OnResourceChange);
        EventManager.Instance?.RemoveEventListener<LevelConditionEvent>(OnLevelConditionEvent);
    }
}
