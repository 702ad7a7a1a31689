/*
 * Turns the level's elapsed time into a star count, using the active profile's game mode and the
 * time thresholds in the level config.
 */
using Belmera.Common.Profiles;
using Profile;

namespace Level
{
    /// <summary>
    /// Stars for the level time: easy always 3; normal 3, 2, 1 or 0 by the thresholds; hard 4
    /// within FourStarsTime, otherwise as normal.
    /// </summary>
    public static class LevelResultCalculator
    {
        public static int CalculateStarsCount()
        {
            var level = Belmera.Game.Level.Level.Instance;
            // The cast requires the level config to be a ValderaLevelConfig.
            var config = (ValderaLevelConfig) level.LevelConfig;
            var time = level.CurrentLevelTime;
            var gameMode = ProfileManager.Instance.GetActiveProfile<ValderaPlayerProfile>().GameMode;

            if (gameMode == GameMode.Easy)
            {
                return 3;
            }

            if (gameMode == GameMode.Hard && time <= config.FourStarsTime)
            {
                return 4;
            }

            // Thresholds are tested from tightest to loosest, and the first match wins. Example:
            // thresholds 60, 90 and 120 with time 100 give 1.
            if (time <= config.ThreeStarsTime)
            {
                return 3;
            }

            if (time <= config.TwoStarsTime)
            {
                return 2;
            }

            return time <= config.OneStarTime ? 1 : 0;
        }
    }
}
