/*
 * Passes integer reads and writes straight through to PlayerPrefs; a missing key gives
 * defaultValue.
 */
using UnityEngine;

public class CustomPlayerPrefs {

	public static int GetInt (string key, int defaultValue = 0) {
		return PlayerPrefs.GetInt (key, defaultValue);
	}

	public static void SetInt (string key, int value) {
		PlayerPrefs.SetInt (key, value);
	}
}
