/*
 * Wins the game when an object with a Character collides with it.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	void OnCollisionEnter2D (Collision2D collision) {
		if (collision.gameObject.GetComponent<Character> () != null) {
			GameController.instance.gameWin ();
		}
	}
}
