/*
 * Hides its own object two seconds after each time it is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class Toast : MonoBehaviour {

	public Text infoText;

	void OnEnable () {
		StartCoroutine (CoroutineHelper.StartCoroutineDelay (2f, delegate {
			gameObject.SetActive (false);
		}));
	}
}
