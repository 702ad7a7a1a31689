/*
 * Awards the puzzle piece tied to the current level and, once the whole group is held, the group's
 * locker resource. GivePuzzle reads the level number from the active scene name and maps it to a
 * group and piece index. It does nothing if the profile already holds that piece. With three stars
 * it shows the puzzle icon and adds the piece through the level; otherwise it shows the other
 * icon.
 */
using Belmera.Game.Level;
using Belmera.Game.Resources;
using Belmera.Utils.Singleton;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Profile;
using Belmera.Common.Profiles;

[Serializable]
public class PuzzleGroup
{
    [SerializeField]
    public Resource lockerResource;

    [SerializeField]
    public List<Resource> puzzles;
}

public class PuzzleReward: MonoBehaviour
{
    public static Action GetPuzzleHandler = null;

    [SerializeField]
    public List<PuzzleGroup> puzzles;

    [SerializeField]
    private GameObject puzzleIcon;

    [SerializeField]
    private GameObject notPuzzleIcon;

    public void GivePuzzle(bool threeStars)
    {
        var sceneNum = GetSceneNumber();
        bool isBonusLevel = ((global::Level.ValderaLevelConfig)SceneSingleton<Belmera.Game.Level.Level>.Instance.LevelConfig).IsBonus;
        int groupIndex;
        int pieceIndex;

        if (isBonusLevel)
        {
            // Bonus levels use the sixth group, with bonus number 1 at piece 0.
            groupIndex = 5;
            pieceIndex = sceneNum - 1;
        }
        else
        {
            // Example: Level 23 gives group 22 / 10 = 2 and piece 22 % 10 = 2.
            groupIndex = (sceneNum - 1) / 10;
            pieceIndex = (sceneNum - 1) % 10;
        }
      
        // Bonus level 6 maps to piece 5, which gets no reward.
        if(isBonusLevel && pieceIndex == 5)
        {
            return;
        }
        
        
        var puzzleResource = puzzles[groupIndex].puzzles[pieceIndex];

        var resourceCount = SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount(puzzleResource.name);

        if (resourceCount >= 1)
        {
            return;
        }

        if (threeStars)
        {
            puzzleIcon.SetActive(true);

            var puzzleValue = new ResourceValue();

            puzzleValue.Resource = puzzleResource;
            puzzleValue.Count = 1;

            SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(puzzleValue);

            GetPuzzleHandler?.Invoke();
                
            var puzzleCount = 0;
            foreach (var puzzle in puzzles[groupIndex].puzzles)
            {
                puzzleCount += (int)SceneSingleton<ProfileManager>.Instance.GetActiveProfile<ValderaPlayerProfile>().GetPersistentResourceCount(puzzle.name);
            }

            // The locker is given when the profile counts, summed over the group, equal the number
            // of pieces in the group.
            if (puzzleCount == puzzles[groupIndex].puzzles.Count)
            {
                var lockerValue = new ResourceValue();

                lockerValue.Resource = puzzles[groupIndex].lockerResource;
                lockerValue.Count = 1;

                SceneSingleton<Belmera.Game.Level.Level>.Instance.ModifyResourceCount(lockerValue);

            }
        }
        else
        {
            notPuzzleIcon.SetActive(true);
        }

      
    }

    /// <summary>
    /// Returns the first space-separated word that starts with a digit, so a scene named Level
    /// bonus 3 gives 3; a name with no such word gives 0.
    /// </summary>
    public int GetSceneNumber()
    {
        var scene = SceneManager.GetActiveScene();
        var nameSplited = scene.name.Split(' ');
        foreach (var word in nameSplited)
        {
            if (char.IsDigit(word[0]))
            {
                return int.Parse(word);

            }
        }
        return 0;
    }
}
