/*
 * A coroutine that waits the given seconds, then runs the action once.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHelper {

	public static IEnumerator StartCoroutineDelay (float seconds, System.Action action) {
		yield return new WaitForSeconds (seconds);
		action ();
	}
}
