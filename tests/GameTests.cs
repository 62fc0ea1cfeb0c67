/*
 * Drives the game scene through the host's typed commands (click, draw, contact, offscreen, wait,
 * show, inspect) and checks the printed text, the saved results and the screenshot files. Most
 * tests first call Enter, which stores a level, starts the host at a screen size and clicks
 * PlayButton. Run then feeds commands in order, so each assertion sees the state left by the
 * commands before it, including earlier Run calls in the same test. Stroke is a horizontal drag of
 * four points and Win a contact between Character and Target. PngSize reads the size of a saved
 * screenshot.
 */
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests : Play
{
    /// <summary>
    /// Stroke spans 300 pixels, from x 300 to 600, at y 900.
    /// </summary>
    const string Stroke = "draw 300,900 400,900 500,900 600,900", Win = "contact Character Target";

    /// <summary>
    /// The level is stored before Start so that PlayButton on the start page opens it. The result
    /// is the show output of the game scene.
    /// </summary>
    string Enter(int level, string screen = "1080x1920")
    {
        GameDataManager.instance.setLevelForGameScene(level);
        Start("--screen", screen);
        return Run("click PlayButton", "show");
    }

    (int, int) PngSize(int level)
    {
        // In a PNG the IHDR chunk follows the 8-byte signature with a 4-byte length and a 4-byte
        // type, so the big-endian width sits at byte 16 and the height at byte 20. A 1080x1920
        // screen gives (270, 480), a quarter per side.
        byte[] png = File.ReadAllBytes(Path.Combine(data, "persistent", "screenshot", "Level_" + level + ".png"));
        return (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    [Fact]
    public void GameSceneShowsLevelInkHintAndFitsTheScreen()
    {
        // The 1125x2436 screen is the size that sets GlobalConfig.IS_IPHONEX (see StartTests).
        string shown = Enter(7, "1125x2436");
        Assert.Contains("LevelLabel: 关卡 7", shown);
        Assert.Contains("InkNumber: 100%", shown);
        Assert.Contains("HintButton: hint_video", shown);
        Assert.Contains("HighLightHint", shown);
        string layout = Run("inspect TopMenu", "inspect InkContent", "inspect ReturnBar", "inspect Level(Clone)");
        // Splitting gives one more piece than there are matches, so 3 means exactly two of the
        // four inspected objects sit at (0, -105).
        Assert.Equal(3, layout.Split("anchoredPosition=(0, -105)").Length);
        Assert.Contains("anchoredPosition=(0, -27)", layout);
        Assert.Contains("characterPosition=null targetPosition=null", layout);
        Assert.Contains("position=(0, 0.07, 0)", layout);
        // The camera size follows the screen's aspect: 5.002 at 1125x2436 and 4.207 at 1200x1600,
        // compared to three decimals.
        Assert.Equal(5.002f, Camera.main.orthographicSize, 3);
        // A second Enter restarts the host at another screen size within the same test.
        shown = Enter(1, "1200x1600");
        Assert.Contains("HintButton: hint 4x4", shown);
        Assert.DoesNotContain("HighLightHint", shown);
        Assert.Contains("position=(0, -0.44, 0)", Run("inspect Level(Clone)"));
        Assert.Equal(4.207f, Camera.main.orthographicSize, 3);
    }

    [Fact]
    public void DrawingALineSpendsInkAndStartsPlay()
    {
        Enter(1);
        string drawn = Run(Stroke, "show", "inspect Character", "inspect Obstacle", "inspect Line");
        Assert.Contains("InkBar: 0.92", drawn);
        Assert.Contains("InkNumber: 92%", drawn);
        // Three pieces means two of Character, Obstacle and Line report a Dynamic body after the
        // stroke.
        Assert.Equal(3, drawn.Split("bodyType=Dynamic").Length);
        Assert.Contains("positionCount=4", drawn);
    }

    [Fact]
    public void WinningShowsTheStarsOfTheInkAndSavesResultAndScreenshot()
    {
        Enter(1);
        // Twenty points from x 100 to 955 in steps of 45. The saved used ink of 0.4 falls in the
        // 0.34 to 0.66 band, so the win dialog shows Star2 but not Star3.
        string won = Run("draw " + string.Join(" ", Enumerable.Range(0, 20).Select(i => 100 + i * 45 + ",900")), Win, "show");
        Assert.Contains("WinDialog/LevelText: 关卡 1", won);
        Assert.Contains("WinDialog/Star2", won);
        Assert.DoesNotContain("WinDialog/Star3", won);
        Assert.Equal(0.4f, GameDataManager.instance.getLevelUsedInk(1));
        Assert.Equal((270, 480), PngSize(1));
    }

    [Fact]
    public void LeavingTheViewShowsTheFailDialogAndStopsDrawing()
    {
        Enter(1);
        // The fail comes first, so the following stroke spends no ink.
        string failed = Run("offscreen Character", Stroke, "show");
        Assert.Contains("button GameUI/FailDialog/RestartButton", failed);
        Assert.Contains("InkNumber: 100%", failed);
    }

    [Fact]
    public void NextLoadsTheFollowingLevel()
    {
        Enter(1);
        Assert.Contains("LevelLabel: 关卡 2", Run(Win, "click NextButton", "show"));
        Assert.Equal(2, GameDataManager.instance.getLevelForGameScene());
    }

    [Fact]
    public void RestartReloadsTheLevelAndHomeOpensItsChapter()
    {
        Enter(12);
        // Level 12 belongs to chapter 2 (levels 11 to 20), which is why Home opens the level page
        // of chapter 2.
        string restarted = Run(Stroke, "click TopMenu/RestartButton", "show");
        Assert.Contains("重玩按钮弹出广告", restarted);
        Assert.Contains("InkNumber: 100%", restarted);
        string home = Run("click TopMenu/HomeButton", "show");
        Assert.Contains("scene Start", home);
        Assert.Contains("LevelPage/ChapterName: 章节 2", home);
    }

    [Fact]
    public void HintInGameHidesButtonsAndWalksThePenAlongTheDashes()
    {
        Enter(7);
        // The two inspected objects report the same point, one as anchoredPosition and one as
        // position, once the waits have let the pen run along the dashes.
        string hinted = Run("click TopMenu/HintButton", "wait 5", "show", "inspect Pen(Clone)", "inspect Dash40");
        Assert.DoesNotContain("HighLightHint", hinted);
        Assert.DoesNotContain("AdsButton", hinted);
        Assert.Contains("anchoredPosition=(1.9, -1.28)", hinted);
        Assert.Contains("position=(1.9, -1.28, 0)", hinted);
    }

    [Fact]
    public void RatingPanelStarsSetTheGradeAndOkReportsIt()
    {
        Start("--screen", "1080x1920");
        string rated = Run("click RateButton", "show", "click Star4", "click OK");
        Assert.Contains("button Rating/RatingPanel/OK", rated);
        Assert.Contains("onRate 4", rated);
        Assert.True(GameDataManager.instance.needRate());
        Assert.Contains("onRate 2", Run("click RateButton", "click Star2", "click OK"));
        Assert.False(GameDataManager.instance.needRate());
    }

    [Fact]
    public void WonLevelsShowTheirScreenshotsOnTilesAndCards()
    {
        Enter(1);
        Sprite shot = null;
        // The callback is replaced to catch the sprite. One frame is enough for the capture to
        // finish. It keeps the full 1080 width, while the saved file is a quarter size.
        ScreenShotCapture.Instance.captureFinish = sprite => shot = sprite;
        ScreenShotCapture.Instance.StartScreenShot(2);
        Engine.Frame();
        Assert.Equal(1080, shot.texture.width);
        Assert.Equal((270, 480), PngSize(2));
        Assert.Contains("Level1/Screenshot: Level_1 270x480", Run(Win, "click WinDialog/HomeButton", "show"));
        Assert.Contains("Chapter1/ChapterImg: Level_1 270x480", Run("click LevelPage/BackButton", "show"));
    }

    [Fact]
    public void NewChapterNeedsItsStarsAndTheLastLevelLeadsToTheChapterPage()
    {
        // Levels 1 to 9 at 0.9 give one star each. The 9 stars, plus at most 3 for level 10, stay
        // under the 18 that chapter 2 asks for. At 0.1 they give 27 stars, so Next opens level 11.
        Saved(0.9f, 1, 2, 3, 4, 5, 6, 7, 8, 9);
        Enter(10);
        string locked = Run(Win, "click NextButton", "show");
        Assert.Contains("Toast/Info: 收集 18 星星解锁", locked);
        Assert.Contains("关卡 10", locked);
        Assert.DoesNotContain("Toast", Run("wait 2.1", "show"));
        Saved(0.1f, 1, 2, 3, 4, 5, 6, 7, 8, 9);
        Assert.Contains("关卡 11", Run("click NextButton", "show"));
        // Level 100 is the last one, so Next shows the chapter page instead of a level.
        Enter(100);
        string end = Run(Win, "click NextButton", "show");
        Assert.Contains("ChapterPage/TotalStar", end);
        Assert.DoesNotContain("StartPage", end);
    }

    [Fact]
    public void RatingPromptsOnLevelThreeThenOnAnotherDayAfterFiveThreeStarWins()
    {
        // The three-star counter is preset before the first prompt on level 3. The dim RateBg
        // shows first, and the panel only appears after the 1.1 second wait.
        GameDataManager.instance.set3StarCountSinceLastRate(3);
        Enter(3);
        Assert.Contains("RateBg", Run(Win, "show"));
        string first = Run("wait 1.1", "show");
        Assert.Contains("RatingPanel/OK", first);
        Assert.DoesNotContain("RateBg", first);
        Assert.Equal(GameDataManager.getDateString(), GameDataManager.instance.getLastRateDate());
        // The same day's date blocks a second prompt. Moving the date back lets the next win
        // prompt again and resets the counter.
        Assert.DoesNotContain("RatingPanel", Run("click NextButton", Win, "wait 1.1", "show"));
        GameDataManager.instance.setLastRateDate("20000101");
        Assert.Contains("RatingPanel/OK", Run("click NextButton", Win, "wait 1.1", "show"));
        Assert.Equal(0, GameDataManager.instance.get3StarCountSinceLastRate());
        // Three pieces means the store URL was printed twice after a five-star rating.
        Assert.Equal(3, Run("click Star5", "click OK").Split("OpenURL " + GameConfig.GAME_APPSTORE_URL).Length);
        GameDataManager.instance.setLastRateDate("20000101");
        GameDataManager.instance.set3StarCountSinceLastRate(5);
        // After the five-star rating, neither an old date nor a count of 5 brings the panel back.
        Assert.DoesNotContain("RatingPanel", Run("click NextButton", Win, "wait 1.1", "show"));
    }

    [Fact]
    public void RetriesOfALevelHighlightTheHintAndEveryThirdRestartShowsAnAd()
    {
        Enter(2);
        // Two restarts neither highlight the hint nor show the ad. The third does both. Leaving
        // through Home and entering another level clears the restart count.
        string twice = Run("click TopMenu/RestartButton", "click TopMenu/RestartButton", "show");
        Assert.DoesNotContain("HighLightHint", twice);
        Assert.DoesNotContain(" 3 重玩次数达到", twice);
        string third = Run("click TopMenu/RestartButton", "show");
        Assert.Contains("HighLightHint", third);
        Assert.Contains("_CHAPING 3 重玩次数达到弹出广告", third);
        Assert.DoesNotContain("HighLightHint", Run("click TopMenu/HomeButton", "click Level4/Frame/Button", "show"));
    }

    [Fact]
    public void InkIsCommittedOnReleaseAndPressesOverUiDrawNothing()
    {
        Enter(1);
        // With the pointer over UI the stroke spends nothing. Two later strokes spend 8 percent
        // each, leaving 84 percent and two LineRenderers.
        EventSystem.pointerOverUI = true;
        Assert.Contains("InkNumber: 100%", Run(Stroke, "show"));
        EventSystem.pointerOverUI = false;
        Assert.Contains("InkNumber: 84%", Run(Stroke, Stroke, "show"));
        Assert.Equal(2, Object.FindObjectsOfType(typeof(LineRenderer)).Length);
    }

    [Fact]
    public void RepeatedTouchEndReleasesTheStrokeOnce()
    {
        Enter(1);
        // Ended arrives twice, yet the stroke is released once: one line, and 6 percent spent for
        // the 200-pixel drag.
        foreach ((TouchPhase phase, int x) in new[] { (TouchPhase.Began, 300), (TouchPhase.Moved, 400), (TouchPhase.Moved, 500), (TouchPhase.Ended, 500), (TouchPhase.Ended, 500) })
        {
            Input.SetTouches(new Touch { phase = phase, position = new Vector2(x, 900) });
            Engine.Frame();
        }
        // Calling SetTouches with no arguments clears the touches, so later frames see no finger.
        Input.SetTouches();
        Assert.Single(Object.FindObjectsOfType(typeof(LineRenderer)));
        Assert.Contains("InkNumber: 94%", Run("show"));
    }

    [Fact]
    public void FailDialogHintReloadsWithTheTutorialOnlyUpToLevelFive()
    {
        Enter(5);
        // On level 5 the fail dialog's hint reloads the level with Dash1 active. On level 6 the
        // dialog stays open and no Dash1 is active.
        string reloaded = Run("offscreen Character", "click FailDialog/HintButton", "show", "inspect Dash1");
        Assert.DoesNotContain("FailDialog", reloaded);
        Assert.Contains("Dash1 (active)", reloaded);
        Enter(6);
        string kept = Run("offscreen Character", "click FailDialog/HintButton", "show", "inspect Dash1");
        Assert.Contains("FailDialog/HintButton", kept);
        Assert.Contains("no active object Dash1", kept);
    }
}
