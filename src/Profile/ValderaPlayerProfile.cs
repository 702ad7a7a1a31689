/*
 * Player profile data: level results, named persistent float resources used as flags and counters,
 * achievement names, the game mode and several progress counters. Initialize sets the folder where
 * the profile manager keeps profiles and makes sure a profile is active. Map components also call
 * it from Awake, because the attribute's default timing runs it only after the first scene has
 * loaded and its objects have already woken. Level results and resources are found by a linear
 * search on name, and GetLevelResult creates missing entries, so reading a level also records it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Belmera.Common.Profiles;
using Belmera.Utils.Singleton;
using UnityEngine;

namespace Profile
{
    [Serializable]
    public class ValderaPlayerProfile : PlayerProfile
    {
        /// <summary>
        /// Last folder name in the profiles path.
        /// </summary>
        private const string postfix = "CE";

        /// <summary>
        /// Stars spent through ConsumeStars; kept apart from TotalStarsCount, which never subtracts
        /// them.
        /// </summary>
        private int _starsConsumed;

        /// <summary>
        /// Holds a GameMode constant; the constructor starts it at Normal, and ResetAllResults
        /// leaves it unchanged.
        /// </summary>
        private int _gameMode;

        private List<LevelResult> _levelResults;

        private List<PeristentResource> _peristentResources;

        private List<string> _achievements;

        private int _bonusesUsed;

        private int _bonusLevelsComplete;

        private int _bonusLevelsCompleteAllStars;
        
        private int _levelsCompleteAllStars;

        private int _bonusTasksComplete;

        private int _treasureFound;

        private int _attackShell;

        public int BonusesUsed
        {
            get { return _bonusesUsed; }
            set { _bonusesUsed = value; }
        }

        public int BonusLevelsComplete
        {
            get { return _bonusLevelsComplete; }
            set { _bonusLevelsComplete = value; }
        }

        public int BonusLevelsCompleteAllStars
        {
            get { return _bonusLevelsCompleteAllStars; }
            set { _bonusLevelsCompleteAllStars = value; }
        }
        
        public int LevelsCompleteAllStars
        {
            get { return _levelsCompleteAllStars; }
            set { _levelsCompleteAllStars = value; }
        }

        public int BonusTasksComplete
        {
            get { return _bonusTasksComplete; }
            set { _bonusTasksComplete = value; }
        }

        public int TreasureFound
        {
            get { return _treasureFound; }
            set { _treasureFound = value; }
        }

        public int AttackShell
        {
            get { return _attackShell; }
            set { _attackShell = value; }
        }

        private static bool _initialized;

        [RuntimeInitializeOnLoadMethod]
        public static void Initialize()
        {
            // The static flag makes the setup run once per load of the scripting domain, however
            // many components call it.
            if (_initialized)
            {
                return;
            }

            // Default base is the common application data folder, with the postfix as the
            // innermost folder.
            var profilesPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), 
                System.IO.Path.Combine("TellaRia", System.IO.Path.Combine("TaldaRex", System.IO.Path.Combine("Adventures of Valdera Demeter's Cat-astrophe",postfix))));

            // On macOS, both player and editor, profiles go under the user's Library/Application
            // Support instead.
            if (Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                profilesPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile),
                    "Library", "Application Support",
                    "TellaRia", "TaldaRex", "Adventures of Valdera Demeter's Cat-astrophe",postfix);
            }

            // The path is set before any profile is requested below.
            ProfileManager.ProfilesPath = profilesPath;

            if (SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>() == null)
            {
                // With no active profile, one with an empty name is activated.
                SceneSingleton<ProfileManager>.Instance.SetActiveProfile<ValderaPlayerProfile>("");
            }

            _initialized = true;
        }

        public int TotalStarsCount
        {
            get
            {
                var totalStarsCount = 0;

                // Counts every result, complete or not: results of 3, 2 and 0 stars give 5.
                foreach (var levelResult in _levelResults)
                {
                    totalStarsCount += levelResult.StarsCount;
                }
                return totalStarsCount;
            }
        }

        public int StarsConsumed
        {
            get { return _starsConsumed; }
        }

        public int GameMode
        {
            get { return _gameMode; }
            set { _gameMode = value; }
        }

        public ValderaPlayerProfile()
        {
            // New profiles start in Normal mode with empty lists.
            _gameMode = Profile.GameMode.Normal;
            _starsConsumed = 0;
            _achievements = new List<string>();
            _peristentResources = new List<PeristentResource>();
            _levelResults = new List<LevelResult>();
        }

        public void ResetAllResults()
        {
            // Clears spent stars, achievements, resources and level results; the game mode and the
            // bonus, treasure and shell counters are kept.
            _starsConsumed = 0;
            _achievements = new List<string>();
            _peristentResources = new List<PeristentResource>();
            _levelResults = new List<LevelResult>();
        }

        public List<LevelResult> GetLevelResults()
        {
            // Returns the live list, so changes made by callers affect the profile.
            return _levelResults;
        }

        public List<LevelResult> GetLevelResults(int stars)
        {
            var results = new List<LevelResult>();

            foreach (var result in _levelResults)
            {
                // Only completed levels with at least the given stars count: with stars = 3, a
                // completed level at 2 stars is left out.
                if (result.Complete)
                {
                    if (result.StarsCount >= stars)
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }

        public List<LevelResult> GetBonusLevelResults(int stars)
        {
            var results = new List<LevelResult>();

            foreach (var result in _levelResults)
            {
                if (result.Complete)
                {
                    // Bonus levels are found by the text "bonus" anywhere in the lower-cased level
                    // name.
                    if (result.LevelName.ToLower().Contains("bonus") && result.StarsCount >= stars)
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }
        
        public List<LevelResult> GetBonusLevelResults()
        {
            var results = new List<LevelResult>();

            foreach (var result in _levelResults)
            {
                if (result.Complete)
                {
                    if (result.LevelName.ToLower().Contains("bonus"))
                    {
                        results.Add(result);
                    }
                }
            }

            return results;
        }

        public LevelResult GetLevelResult(string levelName)
        {
            foreach (var levelResult in _levelResults)
            {
                // Exact name match; the first match wins.
                if (levelResult.LevelName == levelName)
                {
                    return levelResult;
                }
            }

            // A missing level gets a fresh result added to the list, so later calls return the
            // same object that callers change.
            var newLevelResult = new LevelResult
            {
                LevelName = levelName
            };
            _levelResults.Add(newLevelResult);

            return newLevelResult;
        }

        public override float GetPersistentResourceCount(string resourceName)
        {
            foreach (var persistentResource in _peristentResources)
            {
                // First exact match; returns 0 when the resource was never saved.
                if (persistentResource.Name == resourceName)
                {
                    return persistentResource.Count;
                }
            }

            return 0;
        }

        public int GetPersistentResourcesCount(string resourceName)
        {
            var res = 0;
            foreach (var persistentResource in _peristentResources)
            {
                // Substring match that sums counts truncated to int: with "comics", saved keys
                // "comics" and "comicsComics5" at 1 each give 2, a count of 0.7 adds 0, and an
                // empty name matches every entry.
                if (persistentResource.Name.Contains(resourceName))
                {
                    res += (int)persistentResource.Count;
                }
            }

            return res;
        }

        public void ConsumeStars(int count)
        {
            // The count is added as given, with no check against TotalStarsCount.
            _starsConsumed += count;
        }

        public override void SavePersistentResourceCount(string resourceName, float resourceCount)
        {
            var containsResource = false;
            foreach (var persistentResource in _peristentResources)
            {
                // Overwrites the first exact match or else appends a new entry; values are
                // replaced rather than summed, so saving 1 twice leaves 1.
                if (persistentResource.Name == resourceName)
                {
                    persistentResource.Count = resourceCount;
                    containsResource = true;
                    break;
                }
            }

            if (!containsResource)
            {
                _peristentResources.Add(new PeristentResource(resourceName, resourceCount));
            }
        }

        public int GetAchievementsCount()
        {
            return _achievements.Count;
        }

        public bool IsAchievementComplete(string achievementName)
        {
            return _achievements.Contains(achievementName);
        }

        public void CompleteAchievement(string achievementName)
        {
            // Names are kept unique, so GetAchievementsCount counts distinct achievements.
            if (!_achievements.Contains(achievementName))
            {
                _achievements.Add(achievementName);
            }
        }
    }
}
