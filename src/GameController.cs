/*
 * Awake registers the shared instance, takes the level index from GameDataManager, and counts
 * back-to-back loads of the same level in static fields that outlive scene loads. Start
 * instantiates the level (a set Demo.Level.targetLevelName replaces 关卡_N), sets the ink limit from
 * the tutorial dash count, and may show the tutorial. startPlay releases the character and every
 * obstacle type. isOver lets only the first of gameWin or gameFail run.
 */
using UnityEngine;

/// <summary>
/// Runs one level of the game scene: loads its prefab, starts play after the first line and ends it with a win or
/// a fail.
/// </summary>
public class GameController : MonoBehaviour {

	public static GameController instance;
	public static int retryCount = 0;
	public static int tutorialShowLevelIndex = -1;
	private static int lastLevelIndex = 0;
	private static int restartCount = 0;

	public InkController inkController;
	public ScreenShotCapture screenShotCapture;
	[HideInInspector]
	public int currentLevelIndex;
	[HideInInspector]
	public Level currentLevel;
	private bool isOver = false;

	void Awake () {
		instance = this;
		// Set here because GameUIController.Start reads it.
		currentLevelIndex = GameDataManager.instance.getLevelForGameScene ();
		// Loading level 4 twice in a row gives retryCount 1; switching to level 5 resets it to 0.
		retryCount = currentLevelIndex == lastLevelIndex ? retryCount + 1 : 0;
		lastLevelIndex = currentLevelIndex;
	}

	void Start () {
		string levelName = string.IsNullOrEmpty (Demo.Level.targetLevelName) ? "关卡_" + currentLevelIndex : Demo.Level.targetLevelName;
		currentLevel = Instantiate (Resources.Load<GameObject> (levelName)).GetComponent<Level> ();
		inkController.limitInk = InkHelper.TutorialPathPointToInk (currentLevel.tutorialSetting.allDashed.Length);
		if (tutorialShowLevelIndex == currentLevelIndex) {
			showTutorial ();
		}
	}

	public void startPlay () {
		currentLevel.character.rigidbody2D.bodyType = RigidbodyType2D.Dynamic;
		foreach (ObstacleType type in System.Enum.GetValues (typeof (ObstacleType))) {
			ObstacleManager.instance.activeObstacle (type);
		}
	}

	public void gameWin () {
		if (isOver) {
			return;
		}
		isOver = true;
		GameUIController.instance.screenShotAni ();
		// Rounded to two places: 30 ink used of a 40 limit gives 0.75.
		float usedRate = (float) System.Math.Round (inkController.usedInk * 1.0f / inkController.limitInk, 2);
		GameDataManager.instance.setLevelUsedInk (currentLevelIndex, usedRate);
		GameUIController.instance.dealRateBg ();
		GameUIController.instance.showWinDialog ();
		inkController.drawingManager.enabled = false;
	}

	public void gameFail () {
		if (isOver) {
			return;
		}
		isOver = true;
		GameUIController.instance.showFailDialog ();
		inkController.drawingManager.enabled = false;
	}

	public void showTutorial () {
		currentLevel.tutorialSetting.show ();
	}

	public void addAdsCounterAndDealAds () {
		restartCount++;
		// Every third restart, since restart_ads_count is 3, shows an ad; the count is static, so
		// it spans levels.
		if (restartCount % GameConfig.restart_ads_count == 0) {
			FindObjectOfType<SDKManager> ().ShowAdvertising (ShowAdvertisingCode._CHAPING, "3", "重玩次数达到弹出广告");
		}
	}
}
