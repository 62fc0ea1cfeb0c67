/*
 * Checks GameDataManager's numbering of levels and chapters, its pass tracking built from saved
 * used-ink ratios, and InkHelper's mapping from used ink to stars, each on a fresh data folder
 * from Play.
 */
using System.Linq;
using Xunit;

public class RulesTests : Play
{
    GameDataManager games => GameDataManager.instance;

    [Fact]
    public void TenChaptersOfTenLevels()
    {
        Assert.Equal(100, games.getLevelCount());
        // With ten levels per chapter, level 11 opens chapter 2. Chapter 3 starts at 21, and its
        // third level is 20 + 3 = 23.
        Assert.Equal(new[] { 1, 1, 2, 10 }, new[] { 1, 10, 11, 100 }.Select(games.getChapterByLevelIndex));
        Assert.Equal(21, games.getChapterFirstLevelIndex(3));
        Assert.Equal(23, games.getLevelIndexByChapteAndLevel(3, 3));
    }

    [Fact]
    public void UnpassedLevelsAndChaptersFollowTheSavedResults()
    {
        Assert.Equal(-1, games.getLevelUsedInk(5));
        Assert.Equal(1, games.getFirstUnpassLevel(1));
        Assert.Equal(1, games.getFirstUnpassChapter());
        Saved(0.5f, 1, 2, 3);
        Assert.Equal(4, games.getFirstUnpassLevel(1));
        Saved(0.9f, Enumerable.Range(1, 10).ToArray());
        // A chapter with every level passed gives 0. Once all 100 are passed, the first unpassed
        // chapter falls back to 1.
        Assert.Equal(0, games.getFirstUnpassLevel(1));
        Assert.Equal(2, games.getFirstUnpassChapter());
        Assert.False(games.isAllLevelFinish());
        Saved(0.1f, Enumerable.Range(1, 100).ToArray());
        Assert.True(games.isAllLevelFinish());
        Assert.Equal(1, games.getFirstUnpassChapter());
    }

    [Fact]
    public void StarsComeFromTheUsedInk()
    {
        // Used ink up to 0.33 gives 3 stars, 0.34 to 0.66 gives 2, and 0.67 to 1 gives 1. A
        // negative ratio, as stored for unplayed levels, gives -1.
        Assert.Equal(new[] { -1, 3, 3, 2, 2, 1, 1 }, new[] { -0.5f, 0f, 0.33f, 0.34f, 0.66f, 0.67f, 1f }.Select(InkHelper.usedInkToStars));
    }
}
