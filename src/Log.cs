/*
 * Static helpers that forward messages to Unity's Debug.Log and Debug.LogError.
 */
using UnityEngine;

public class Log
{
    public const bool needPrintToConsole = true;
	public static void i (string str) {
		Debug.Log (str);
	}

	public static void e (string str) {
		Debug.LogError (str);
	}
}
