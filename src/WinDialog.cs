/*
 * Shows the level number and the first starCount stars, then calls the UI controller's rating
 * check one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class WinDialog : MonoBehaviour {

	public Text levelText;
	public GameObject[] stars;

	public void show (int level, int starCount) {
		levelText.text = "关卡 " + level;
		for (int i = 0; i < stars.Length; i++) {
			stars [i].SetActive (i < starCount);
		}
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (1f, GameUIController.instance.dealRate));
	}
}
