/*
 * A bonus asset that, on attach, sets WorkSpeed to SpeedModifier on every WorkerComponent found at
 * that moment, and on detach sets each worker found then back to 1.
 */
using Belmera.Game.LevelObject.Components.Worker;
using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
    /// <summary>
    /// Speeds up the work of the level's workers while attached.
    /// </summary>
    [CreateAssetMenu(menuName = "Bonuses/WorkerSpeedBonus")]
    public class WorkerSpeedBonus : SpeedBonus
    {
        protected override void Attach()
        {
            SetWorkSpeed(SpeedModifier);
        }

        protected override void Detach()
        {
            SetWorkSpeed(1f);
        }

        private static void SetWorkSpeed(float workSpeed)
        {
            // FindObjectsOfType sees only active workers that exist at call time; workers created
            // later keep their own speed, and detach writes 1 rather than any earlier value.
            foreach (var worker in FindObjectsOfType<WorkerComponent>())
            {
                worker.WorkSpeed = workSpeed;
            }
        }
    }
}
