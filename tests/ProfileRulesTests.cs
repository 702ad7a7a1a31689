/*
 * Checks the in-memory rules of ValderaPlayerProfile, with no files or scene: how level results
 * are filtered and counted, how persistent resources are stored and summed, and what a reset
 * clears.
 */
using Profile;
using Xunit;

public class ProfileRulesTests
{
    /// <summary>
    /// Three completed levels with 3, 1 and 2 stars, plus an incomplete level bonus 3 with 2 stars.
    /// </summary>
    private static ValderaPlayerProfile ProfileWithResults()
    {
        var profile = new ValderaPlayerProfile();
        var result = profile.GetLevelResult("Level 1");
        result.Complete = true;
        result.StarsCount = 3;
        result = profile.GetLevelResult("Level 2");
        result.Complete = true;
        result.StarsCount = 1;
        result = profile.GetLevelResult("Bonus_2");
        result.Complete = true;
        result.StarsCount = 2;
        profile.GetLevelResult("level bonus 3").StarsCount = 2;
        return profile;
    }

    [Fact]
    public void LevelResultsAreFilteredByCompletionStarsAndBonusName()
    {
        var profile = ProfileWithResults();

        // GetLevelResults(2) keeps the completed results with at least two stars, Level 1 and
        // Bonus_2, and GetLevelResults(0) gives all three completed ones. Only Bonus_2 counts as a
        // bonus result, and with 2 stars it fails the 3-star filter. TotalStarsCount counts every
        // result, complete or not: 3 + 1 + 2 + 2 = 8.
        Assert.Equal(new[] {"Level 1", "Bonus_2"}, profile.GetLevelResults(2).ConvertAll(r => r.LevelName));
        Assert.Equal(3, profile.GetLevelResults(0).Count);
        Assert.Equal(new[] {"Bonus_2"}, profile.GetBonusLevelResults().ConvertAll(r => r.LevelName));
        Assert.Empty(profile.GetBonusLevelResults(3));
        Assert.Equal(8, profile.TotalStarsCount);
    }

    [Fact]
    public void PersistentResourcesAreReadByExactNameOrSummedBySubstring()
    {
        var profile = new ValderaPlayerProfile();
        // The second save of gem_red replaces 1.7 with 2.5 rather than adding to it.
        profile.SavePersistentResourceCount("gem_red", 1.7f);
        profile.SavePersistentResourceCount("gem_blue", 2f);
        profile.SavePersistentResourceCount("gem_red", 2.5f);

        // An exact lookup of gem finds nothing and gives 0. The summed lookup over names
        // containing gem combines 2.5 and 2 and is checked as 4.
        Assert.Equal(0f, profile.GetPersistentResourceCount("gem"));
        Assert.Equal(2.5f, profile.GetPersistentResourceCount("gem_red"));
        Assert.Equal(4, profile.GetPersistentResourcesCount("gem"));
    }

    [Fact]
    public void AchievementsCountOnceAndResetKeepsTheGameMode()
    {
        var profile = ProfileWithResults();
        // Completing the same achievement twice counts once.
        profile.CompleteAchievement("ASSEMBLE_PUZZLE");
        profile.CompleteAchievement("ASSEMBLE_PUZZLE");
        profile.SavePersistentResourceCount("tutorial", 1f);
        profile.GameMode = GameMode.Hard;

        Assert.Equal(1, profile.GetAchievementsCount());

        // ResetAllResults clears the stars, the achievements and the tutorial resource, but keeps
        // the game mode.
        profile.ResetAllResults();

        Assert.Equal(GameMode.Hard, profile.GameMode);
        Assert.Equal(0, profile.TotalStarsCount);
        Assert.Equal(0, profile.GetAchievementsCount());
        Assert.Equal(0f, profile.GetPersistentResourceCount("tutorial"));
    }
}
