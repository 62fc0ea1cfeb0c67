/*
 * Drives the in-game HUD and the end-of-level flow. It mirrors ink use on a bar and a percentage,
 * shows the win and fail dialogs with a star score, and gates the move into a new chapter by total
 * stars. It also decides when to prompt for a rating and reloads scenes for restart, home and
 * hints. Awake publishes the component through the static instance, and Start hooks onInkUsing
 * into the InkController so each stroke update reaches the bar. Stars come from
 * InkHelper.usedInkToStars, applied to used over limit ink rounded to two places.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUIController : MonoBehaviour {

	public InkController inkController;
	public Text levelLable;
	public Text inkNumber;
	public Slider inkBar;
	public WinDialog winDialog;
	public FailDialog failDialog;
	/// <summary>
	/// Assigned in Awake so other scripts can reach the HUD without holding a reference.
	/// </summary>
	public static GameUIController instance;
	public GameObject eitorEdges;
	public Toast toast;
	public GameObject[] adsButtons;
	public Image screenShotContainer;
	public GameObject screenShotTargetPosition;
	public Image HintIconInTopBar;
	public Sprite HintIconWithVideo;
	public Sprite HintIconWithoutVideo;
	public GameObject rateBg;
	public GameObject highLightHint;
	public RectTransform topMenu;
	public RectTransform inkContent;

	void Awake(){
		instance = this;
	}

	void Start () {
		// Until this runs, InkController skips ink tracking, because it only reports when this
		// callback is not null.
		inkController.onInkUsing = onInkUsing;

		// A demo level name, when set, supplies the label instead of the saved level number.
		if (!dealDemo()) {
			levelLable.text = "关卡 " + GameDataManager.instance.getLevelForGameScene ();
		}

		// The bar starts full because no ink has been used at scene load.
		inkNumber.text = "100%";
		inkBar.value = 1f; 

		initHintIconInTopBar ();

		if (needHighLightHintInGame ()) {
			highLightHint.SetActive (true);
		}

		if (GlobalConfig.IS_IPHONEX) {
			iphoneX ();
		}
	}

	/// <summary>
	/// Moves the top menu and the ink panel down by 105 local units each; Start is the only caller,
	/// so the shift is applied once per scene.
	/// </summary>
	private void iphoneX(){
		Vector3 localPosition = topMenu.localPosition;
		localPosition.y -= 105.0f;
		topMenu.localPosition = localPosition;

		localPosition = inkContent.localPosition;
		localPosition.y -= 105.0f;
		inkContent.localPosition = localPosition;
	}

	/// <summary>
	/// True on level indices 7 and 15, or once the static retry count reaches GameConfig.retry.
	/// </summary>
	private bool needHighLightHintInGame(){
		return GameController.instance.currentLevelIndex == 7 || 
			GameController.instance.currentLevelIndex == 15 || (GameController.retryCount >= GameConfig.retry); 
	}

	/// <summary>
	/// Shows the rating background under the same two conditions dealRate uses, but changes no
	/// saved state.
	/// </summary>
	public void dealRateBg(){
		if (GameController.instance.currentLevelIndex == GameConfig.score_first
			&& !GameDataManager.instance.hasShowRate ()) {
			rateBg.SetActive (true);
		}

		if (!GameDataManager.getDateString ().Equals (GameDataManager.instance.getLastRateDate ())
			&& (GameDataManager.instance.get3StarCountSinceLastRate () >= GameConfig.score_interval)) {
			rateBg.SetActive (true);
		}
	}

	public void dealRate(){
		
		rateBg.SetActive (false);

		if (!GameDataManager.instance.needRate ()) {
			return;
		}

		InkController currentInk = GameController.instance.inkController;
		// The fraction of the limit used, rounded to two places; 25 of 100 gives 0.25, which is
		// three stars.
		float usedRate = (float) System.Math.Round (currentInk.usedInk * 1.0f / currentInk.limitInk, 2);
		// The current win is counted before the checks below, so it can be the win that reaches
		// score_interval.
		if (InkHelper.usedInkToStars (usedRate) == 3) {
			GameDataManager.instance.set3StarCountSinceLastRate (GameDataManager.instance.get3StarCountSinceLastRate () + 1);
		}

		// The first prompt sets hasShowRate and returns without resetting the three-star counter.
		if (GameController.instance.currentLevelIndex == GameConfig.score_first
			&& !GameDataManager.instance.hasShowRate ()) {
			showRateDialog ();
			GameDataManager.instance.setHasShowRate (true);
			return;
		}

		// The saved date blocks a second prompt on the same day; showing a prompt resets the
		// counter to 0.
		if (!GameDataManager.getDateString ().Equals (GameDataManager.instance.getLastRateDate ())
			&& (GameDataManager.instance.get3StarCountSinceLastRate () >= GameConfig.score_interval)) {
			showRateDialog ();
			GameDataManager.instance.set3StarCountSinceLastRate (0);
		}
	}

	/// <summary>
	/// Wires the callbacks before opening the panel and stores today's date, which the date checks
	/// compare against.
	/// </summary>
	private void showRateDialog(){
		initRating ();
		RatingPanelManager.Instance.ratingPanel.SetActive (true);
		GameDataManager.instance.setLastRateDate (GameDataManager.getDateString ());
	}

	private void initRating(){
		RatingPanelManager.Instance.ratingBtnClick = new OnRatingOkBtnClick (onRate);
		RatingPanelManager.Instance.ratingClose = new OnRatingClose (onRatingClose);
	}

	public void onRatingClose(){

	}

	/// <summary>
	/// One or two stars stop further prompts, three or four leave prompting on, and five opens
	/// GameConfig.GAME_APPSTORE_URL and stops prompts.
	/// </summary>
	public void onRate(int starCount){
		Log.i ("onRate " + starCount);
		if (starCount <= 2) {
			GameDataManager.instance.setNeedRate (false);
			return;
		}

		if (starCount <= 4) {
			return;
		}

		if (starCount == 5) {
			//openRateInAppstore
			Application.OpenURL (GameConfig.GAME_APPSTORE_URL);
			GameDataManager.instance.setNeedRate (false);
			return;
		}
	}

	/// <summary>
	/// Above show_ad_min_level the video variant of the icon is used; SetNativeSize then resizes
	/// the image to fit the new sprite.
	/// </summary>
	public void initHintIconInTopBar(){
		if (GameController.instance.currentLevelIndex > GameConfig.show_ad_min_level) {
			HintIconInTopBar.sprite = HintIconWithVideo;
		} else {
			HintIconInTopBar.sprite = HintIconWithoutVideo;
		}

		HintIconInTopBar.SetNativeSize ();
	}

	/// <summary>
	/// Splits the demo name on underscores and joins the first two parts with a space, so "A_B"
	/// shows as "A B"; returns false when no name is set.
	/// </summary>
	private bool dealDemo(){
		if (!string.IsNullOrEmpty (Demo.Level.targetLevelName)) {
			string[] sArray = Demo.Level.targetLevelName.Split (new char[1]{'_'});
			levelLable.text = sArray [0] + " " + sArray [1];
			return true;
		}

		return false;
	}

	public void onInkUsing(int used){
		// With limitInk 100 and used 50, rate is 0.5, so the bar shows 0.5 and "50%"; used 120
		// gives -0.2, which is clamped to 0.
		double rate = System.Math.Round(used * 1.0f / inkController.limitInk, 2);
		double barValue = 1 - rate;
		barValue = barValue <= 0 ? 0 : barValue;
		inkBar.value = (float) barValue;
		inkNumber.text = (int) (barValue * 100) + "%";
	}

	public void RestartInEditor(){
        // The statements after LoadScene still run, because the new scene only takes over on a
        // later frame.
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING,"4","点击游戏界面重玩按钮弹出广告");
		SceneManager.LoadScene ("game");

		StartScene.AudioManager.Instance.PlayAudioEffect ("button");

		GameController.instance.addAdsCounterAndDealAds ();
	}

	public void demoOnHomeClick(){
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "4", "点击游戏界面返回按钮弹出广告");
        SceneManager.LoadScene ("Start");

		// The chapter of the current level and load mode 2 are saved for the Start scene.
		CustomPlayerPrefs.SetInt ("CurrentChapterIndex", GameDataManager.instance.getChapterByLevelIndex(GameController.instance.currentLevelIndex));
		CustomPlayerPrefs.SetInt ("LoadStartSceneMode", 2);

		StartScene.AudioManager.Instance.PlayAudioEffect ("button");

		// Static fields outlive scene loads, so the tutorial level and the demo name are reset
		// explicitly.
		GameController.tutorialShowLevelIndex = -1;
		Demo.Level.targetLevelName = null;
	}

	public void showWinDialog(){
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "5", "游戏胜利弹出广告");
		winDialog.gameObject.SetActive (true);
		// Uses the same used/limit fraction as the rating logic.
		float rate = (float) System.Math.Round (inkController.usedInk * 1.0f / inkController.limitInk, 2);
		winDialog.show (GameDataManager.instance.getLevelForGameScene(), InkHelper.usedInkToStars(rate));
	}

	public void showFailDialog(){
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "5", "游戏失败弹出广告");
		failDialog.show ();
	}

	public void nextLevel(){
        // The interstitial is requested before the chapter gate, so it also shows when the move is
        // blocked.
        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "5", "游戏下一关弹出广告");
		int currentLevelIndex = GameController.instance.currentLevelIndex;

		// Past the last level, the Start scene is loaded with chapter 1 and mode 1 instead.
		if ((currentLevelIndex + 1) <= GameDataManager.instance.getLevelCount ()) {
			if (!canPlayNextLevel ()) {
				return;
			}
			GameDataManager.instance.setLevelForGameScene (currentLevelIndex + 1);
			SceneManager.LoadScene ("game");

			StartScene.AudioManager.Instance.PlayAudioEffect ("button");

			GameController.tutorialShowLevelIndex = -1;
			Demo.Level.targetLevelName = null;
		} else {
			Demo.Level.targetLevelName = null;
			CustomPlayerPrefs.SetInt ("CurrentChapterIndex", 1);
			CustomPlayerPrefs.SetInt ("LoadStartSceneMode", 1);
			SceneManager.LoadScene ("Start");
		}
	}

	public void showToast(string info){
		toast.infoText.text = info;
		toast.gameObject.SetActive (true);
	}

	/// <summary>
	/// Only the step into the first level of the next chapter is gated: the stars from levels 1
	/// through the current one must reach that chapter's requirement.
	/// </summary>
	private bool canPlayNextLevel(){

		int chapter = GameDataManager.instance.getChapterByLevelIndex (GameController.instance.currentLevelIndex);

		if ((GameController.instance.currentLevelIndex + 1) == GameDataManager.instance.getChapterFirstLevelIndex(chapter + 1)) {

			int collectStar = 0;
			for(int i = 1;i <= GameController.instance.currentLevelIndex;i ++){
				float levelUsedInk = GameDataManager.instance.getLevelUsedInk (i);
				// Levels with zero or negative saved ink add nothing, which keeps the -1 result of
				// usedInkToStars out of the sum.
				if (levelUsedInk > 0) {
					collectStar += InkHelper.usedInkToStars (levelUsedInk);
				}
			}

			int neededStarForNextChapter = getChapterNeededStar (chapter + 1);

			if (collectStar < neededStarForNextChapter) {
				showToast ("收集 " + neededStarForNextChapter + " 星星解锁");
				return false;
			}
		}

		return true;
	}

	/// <summary>
	/// Star totals needed to enter each chapter; chapter 2 needs 6 * 3 = 18, and any index outside
	/// 1 to 10 returns 0, which never blocks.
	/// </summary>
	private int getChapterNeededStar(int index){
		int neededStars = 0;
		switch (index) {
		case 1:
			neededStars = 0;
			break;
		case 2:
			neededStars = 6 * 3;
			break;
		case 3:
			neededStars = 38;
			break;
		case 4:
			neededStars = 58;
			break;
		case 5:
			neededStars = 78;
			break;
		case 6:
			neededStars = 98;
			break;
		case 7:
			neededStars = 128;
			break;
		case 8:
			neededStars = 158;
			break;
		case 9:
			neededStars = 188;
			break;
		case 10:
			neededStars = 218;
			break;
		}

		return neededStars;
	}

	public void getHintViaVideoAdsInGame(){
		
		if (highLightHint.active) {
			highLightHint.SetActive (false);
		}

		// The hint is shown before the ad is requested.
		showHint ();

        FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "2", "点击游戏中的提示按钮弹出广告");
	}

	public void getHintViaVideoAdsInFailDialog(){
		
		// Acts only at or below show_ad_min_level, where it stores the tutorial level and reloads
		// the scene.
		if (GameController.instance.currentLevelIndex <= GameConfig.show_ad_min_level) {
			setHintAndReload ();
			return;
		}
	}

	public void getHintViaVideoAdsInWinDialog(){
		getHintViaVideoAdsInFailDialog ();
	}

	private void setHintAndReload(){
		// Kept in a static field so the level index survives the scene reload.
		GameController.tutorialShowLevelIndex = GameController.instance.currentLevelIndex;
		SceneManager.LoadScene ("game");
	}

	public void showHint(){
		GameController.instance.showTutorial ();
		// Records the level as the tutorial level and hides each ad button.
		GameController.tutorialShowLevelIndex = GameController.instance.currentLevelIndex;
		dealAdsButtonWhenTutorialValid ();
	}

	public void dealAdsButtonWhenTutorialValid(){
		foreach (GameObject adsButton in adsButtons) {
			adsButton.SetActive (false);
		}
	}

	public void screenShotAni(){

		// Renders the main camera once into a temporary RenderTexture and copies it into a
		// screen-sized RGB24 texture. It then clears the camera target and the active texture so
		// normal rendering resumes, and destroys the temporary texture.
		RenderTexture rt = new RenderTexture(Screen.width, Screen.height, 24);
		Camera.main.targetTexture = rt;
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		Camera.main.Render();
		RenderTexture.active = rt;
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenShot.Apply();
		Camera.main.targetTexture = null;
		RenderTexture.active = null; 
		Destroy(rt);

		// The captured texture is handed to screenShotCapture together with the current level
		// index.
		GameController.instance.screenShotCapture.zipAndSave (
			GameController.instance.currentLevelIndex,
			screenShot);
	}
}
