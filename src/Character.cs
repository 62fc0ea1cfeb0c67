/*
 * Caches its Rigidbody2D on Awake and fails the game when it becomes invisible.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	[HideInInspector]
	public Rigidbody2D rigidbody2D;

	void Awake () {
		rigidbody2D = GetComponent<Rigidbody2D> ();
	}

	void OnBecameInvisible () {
		GameController.instance.gameFail ();
	}
}
