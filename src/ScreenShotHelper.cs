/*
 * Steps through levels 1 to lastLevel, saving a screenshot of each. The static level and isBegin
 * fields survive scene loads. The first call to go loads the game scene. Each later call waits 2
 * seconds and captures <level>.png under Application.dataPath/Resources/LevelScreenShots. It then
 * advances level and reloads the game scene, stopping once level passes 20.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenShotHelper : MonoBehaviour
{

	public static int level=1;
	public const int lastLevel=20;

	public static bool isBegin;
	public GameObject[] UIs;
	void Start()
	{
		go();
	}
	public void go(){
		if(!isBegin)
		{
			GameDataManager.instance.setLevelForGameScene(level);
			SceneManager.LoadScene("game");

			isBegin=true;
			return;
		}
		if(level<=lastLevel)
		{
			StartCoroutine(CoroutineHelper.StartCoroutineDelay(2, delegate
			{
				// For Auto tutorials the dashed hints are hidden so they are not captured.
				if (GameController.instance.currentLevel.tutorialSetting.tutorialType == TutorialType.Auto) {
					foreach (SpriteRenderer item in GameController.instance.currentLevel.tutorialSetting.allDashed) {
						item.gameObject.SetActive(false);
					}
				}
				string path=getPath();
				ScreenCapture.CaptureScreenshot(path +"/"+ level + ".png");
				hideUIs();
				// Pre-increment: the next scene loads level+1, and the next call to go captures
				// it.
				GameDataManager.instance.setLevelForGameScene(++level);
				SceneManager.LoadScene("game");
			}));
		}
	}
	public string getPath(){
		return Application.dataPath + "/Resources/LevelScreenShots";
	}
	public void hideUIs(){
		foreach (var item in UIs)
		{
			item.SetActive(false);
		}
	}
	void Update()
	{
		
	}
}
