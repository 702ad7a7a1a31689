using Belmera.Game.NavGraph;
using UnityEngine;

namespace Belmera.Game.Bonuses.LevelObjectBonuses.Speed
{
    /// <summary>
    /// Speeds up the level's runners: while attached, each agent's Speed is multiplied by
    /// SpeedModifier and its SpeedBonus is SpeedModifier.
    /// </summary>
    [CreateAssetMenu(menuName = "Bonuses/RunnerSpeedBonus")]
    public class RunnerSpeedBonus : SpeedBonus
    {
        private NavGraphAgent[] _agents = new NavGraphAgent[0];

        protected override void Attach()
        {
            _agents = FindObjectsOfType<NavGraphAgent>();
            foreach (var agent in _agents)
            {
                agent.SpeedBonus = SpeedModifier;
                agent.Speed *= SpeedModifier;
            }
        }

        protected override void Detach()
        {
            foreach (var agent in _agents)
            {
                agent.SpeedBonus = 1f;
                agent.Speed /= SpeedModifier;
            }
        }
    }
}
