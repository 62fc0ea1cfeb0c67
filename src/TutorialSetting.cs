/*
 * Shows the solution dashes and gives the pen a coroutine that glides it to one dash in a tenth of
 * a second. show resets the static index and calls the pen's OnMoveToEnd, which runs again after
 * each glide. The walk stops once the index passes the last dash.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The level's solution as dashes, in order, and the pen that walks along them.
/// </summary>
public class TutorialSetting : MonoBehaviour {

	public TutorialType tutorialType;
	public SpriteRenderer[] allDashed;
	[HideInInspector]
	public GameObject penPicture;
	private const float moveTime = 0.1f;

	public static int currentAniIndex = 0;

	public void show () {
		foreach (SpriteRenderer dash in allDashed) {
			dash.gameObject.SetActive (true);
		}
		penPicture.SetActive (true);
		PenController pen = penPicture.GetComponent<PenController> ();
		pen.moveToEnd = moveToEnd;
		currentAniIndex = 0;
		pen.OnMoveToEnd ();
	}

	IEnumerator moveToEnd (int index) {
		if (index >= allDashed.Length) {
			yield break;
		}
		Vector3 start = penPicture.transform.position;
		Vector3 end = allDashed [index].transform.position;
		// A frame longer than moveTime ends the loop at once; the pen is still snapped onto the
		// dash below.
		for (float time = 0; time < moveTime; time += Time.deltaTime) {
			penPicture.transform.position = Vector3.Lerp (start, end, time / moveTime);
			yield return null;
		}
		penPicture.transform.position = end;
		penPicture.GetComponent<PenController> ().OnMoveToEnd ();
	}
}
