/*
 * Drives the start scene through the host's commands: the start page, the chapter and level pages,
 * settings, rating and the saved start mode. Each test uses a fresh data folder. Saved writes
 * used-ink ratios before Start, so the pages open with those results. Preview puts an 8x8 PNG,
 * named by level number, into the folder of level previews. Assertions read the show and inspect
 * output, the ad and sound logs, and the stored prefs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    void Preview(int level)
    {
        // The file lands under Assets/Resources/LevelScreenShots, and the tiles then report it as
        // that number with size 8x8.
        string folder = Path.Combine(data, "Assets", "Resources", "LevelScreenShots");
        Directory.CreateDirectory(folder);
        File.WriteAllBytes(Path.Combine(folder, level + ".png"), new Texture2D(8, 8).EncodeToPNG());
    }

    [Fact]
    public void MainMakesTheScreenshotFolderSetsIphoneXAndLoadsStart()
    {
        // 1125x2436 is the screen size that sets IS_IPHONEX, and starting also creates the
        // screenshot folder.
        string output = Start("--screen", "1125x2436");
        Assert.True(Directory.Exists(Path.Combine(data, "persistent", "screenshot")));
        Assert.Contains("Application.persistentDataPath:" + Path.Combine(data, "persistent"), output);
        Assert.True(GlobalConfig.IS_IPHONEX);
        Assert.Contains("scene Start", Run("show"));
    }

    [Fact]
    public void StartPageSwitchesPagesOpensTheStoreAndEntersTheGameAtTheSavedLevel()
    {
        GameDataManager.instance.setLevelForGameScene(4);
        Start();
        Assert.NotNull(StartScene.UICanvasManager.Instance);
        Assert.Contains("PlayOneShot button", Run("click StartButton"));
        Assert.Contains("ChapterPage/TotalStar", Run("show"));
        string back = Run("click TopBar/BackButton");
        Assert.Contains("PlayOneShot button", back);
        Assert.DoesNotContain("Exception", back);
        string shown = Run("show");
        Assert.Contains("StartPage/PlayButton", shown);
        Assert.DoesNotContain("SelectedPage", shown);
        Assert.Contains("OpenURL " + GameConfig.GAME_APPSTORE_URL, Run("click StoreButton"));
        // The level stored before Start is the one PlayButton opens, after the ad log.
        Assert.Contains("ShowAdvertising _CHAPING 1", Run("click PlayButton"));
        Assert.Contains("LevelLabel: 关卡 4", Run("show"));
    }

    [Fact]
    public void SettingsButtonPlaysTheOpenThenTheCloseAnimation()
    {
        Start();
        string first = Run("click SettingButton", "inspect Setting");
        Assert.Contains("ShowAdvertising _CHAPING 4", first);
        Assert.Contains("PlayOneShot button", first);
        Assert.Contains("stateName=\"Ai_SettingBtn_Open\"", first);
        // Each click of the settings button alternates between the open and the close animation
        // state.
        Assert.Contains("stateName=\"Ai_SettingBtn_Close\"", Run("click SettingButton", "inspect Setting"));
    }

    [Fact]
    public void ChapterPageShowsStarsLocksPicturesAndCentresTheFirstUnpassedChapter()
    {
        // Levels 1 to 10 at 0.1 give 3 stars each (30), and levels 11 to 14 at 0.5 give 2 each
        // (8), so 38 in total. That is enough for chapter 3 but under the 58 that chapter 4 needs.
        // The chapter 2 name carries two spaces in this output.
        Saved(0.1f, Enumerable.Range(1, 10).ToArray());
        Saved(0.5f, 11, 12, 13, 14);
        Preview(11);
        Start();
        string shown = Run("click StartButton", "show");
        Assert.Contains("TotalStar: 38", shown);
        Assert.Contains("Chapter1/Stars/ChapterStar: 30/30", shown);
        Assert.Contains("Chapter1/PassSymbol", shown);
        Assert.Contains("Chapter2/ChapterName: 章节  2", shown);
        Assert.Contains("Chapter2/Stars/ChapterStar: 8/30", shown);
        Assert.Contains("Chapter2/LevelSymbols/Mark4/Pass", shown);
        Assert.DoesNotContain("Chapter2/LevelSymbols/Mark5/Pass", shown);
        Assert.DoesNotContain("Chapter2/PassSymbol", shown);
        Assert.Contains("Chapter2/ChapterImg: 11 8x8", shown);
        Assert.DoesNotContain("Chapter3/Lock", shown);
        Assert.Contains("Chapter4/Lock", shown);
        Assert.Contains("Chapter4/StarNeeded: 58", shown);
        Assert.Contains("ChapterScroll: (0, 171.43)", shown);
    }

    [Fact]
    public void UnlockedChapterOpensItsLevelPageWhileALockedOneOnlyShowsANoticeTheNextClickCloses()
    {
        // Levels 1 to 6 at 3 stars give 18, which opens chapter 2 but leaves chapter 3 locked.
        // Clicking its lock shows a notice that any next click closes.
        Saved(0.1f, 1, 2, 3, 4, 5, 6);
        Start();
        Assert.DoesNotContain("LevelPage", Run("click StartButton", "click Chapter3/ChapterImg", "show"));
        Assert.Contains("Chapter3/Lock/LockNotice/Notice: 收集足够星星解锁", Run("click Chapter3/Lock", "wait 0.2", "show"));
        Assert.DoesNotContain("LockNotice", Run("click TotalStar", "show"));
        Assert.Contains("选择关卡按钮弹出广告", Run("click Chapter2/ChapterImg"));
        // Opening a chapter stores its number in CurrentChapterIndex.
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentChapterIndex"));
        Assert.Contains("LevelPage/ChapterName: 章节 2", Run("show"));
    }

    [Fact]
    public void LevelPageReadsItsChapterOnEachOpenCentresTheFirstUnpassedLevelAndGoesBack()
    {
        // Chapter 2 holds 3 + 3 + 1 = 7 stars over three passed levels. Level 14 is the first
        // unpassed one, so its tile shows the preview and the scroll centres on it.
        Saved(0.1f, 1, 2, 3, 4, 5, 6, 11, 12);
        Saved(0.9f, 13);
        Preview(14);
        Start();
        // Chapter 1's page is opened and left first, so the later checks show that the page
        // rereads its chapter on each open.
        Run("click StartButton", "click Chapter1/ChapterImg");
        Assert.Contains("关卡界面返回按钮弹出广告", Run("click LevelPage/BackButton"));
        Assert.DoesNotContain("LevelPage", Run("show"));
        string shown = Run("click Chapter2/ChapterImg", "show");
        Assert.Contains("StarCount: 7/30", shown);
        Assert.Contains("PassedLevel: 3/10", shown);
        Assert.Contains("Level1/Number: 11", shown);
        Assert.Contains("Level10/Number: 20", shown);
        Assert.Contains("Level1/Star3", shown);
        Assert.Contains("Level3/PassImg", shown);
        Assert.Contains("Level3/Star1", shown);
        Assert.DoesNotContain("Level3/Star2", shown);
        Assert.DoesNotContain("Level4/PassImg", shown);
        Assert.Contains("Level4/Screenshot: 14 8x8", shown);
        Assert.Contains("LevelScroll: (0, 615)", shown);
    }

    [Fact]
    public void ClickingATileLoadsTheGameAtItsGameWideLevel()
    {
        // Eighteen stars open chapter 2, and its third tile maps to the game-wide level (2 - 1) *
        // 10 + 3 = 13.
        Saved(0.1f, 1, 2, 3, 4, 5, 6);
        Start();
        string output = Run("click StartButton", "click Chapter2/ChapterImg", "click Level3/Frame/Button", "show");
        Assert.Contains("点击关卡按钮弹出广告", output);
        Assert.Equal(13, GameDataManager.instance.getLevelForGameScene());
        Assert.Contains("LevelLabel: 关卡 13", output);
    }

    [Fact]
    public void RatingFiveFromTheStartPageOpensTheStoreAndStopsPrompting()
    {
        Start();
        Assert.Contains("RatingPanel/OK", Run("click RateButton", "show"));
        string output = Run("click Star5", "click OK");
        Assert.Contains("onRate 5", output);
        Assert.Contains("OpenURL " + GameConfig.GAME_APPSTORE_URL, output);
        Assert.False(GameDataManager.instance.needRate());
        Assert.DoesNotContain("RatingPanel", Run("show"));
    }

    [Fact]
    public void RatingFourLeavesPromptingOnAndTwoStopsIt()
    {
        Start();
        Run("click RateButton", "click Star4", "click OK");
        Assert.True(GameDataManager.instance.needRate());
        Run("click RateButton", "click Star2", "click OK");
        Assert.False(GameDataManager.instance.needRate());
    }

    [Fact]
    public void StartSceneModeChoosesThePageAndQuitResetsIt()
    {
        // Mode 1 opens straight on the chapter page. Reading back 0 even with a default of 1 shows
        // that the mode was written as 0 rather than removed.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 1);
        Start();
        string shown = Run("show");
        Assert.DoesNotContain("StartPage", shown);
        Assert.Contains("ChapterScroll: (0, 3771.43)", shown);
        Assert.Equal(0, CustomPlayerPrefs.GetInt("LoadStartSceneMode", 1));
        CustomPlayerPrefs.SetInt("CurrentChapterIndex", 3);
        // Mode 2 opens the level page of the stored chapter, and quitting resets the mode to 0.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 2);
        Start();
        Assert.Contains("LevelPage/ChapterName: 章节 3", Run("show"));
        Run("quit");
        Assert.Equal(0, CustomPlayerPrefs.GetInt("LoadStartSceneMode", 2));
        // An unknown mode falls back to the start page.
        CustomPlayerPrefs.SetInt("LoadStartSceneMode", 7);
        Start();
        shown = Run("show");
        Assert.Contains("StartPage/StartButton", shown);
        Assert.DoesNotContain("SelectedPage", shown);
    }
}
