/*
 * Shows the fail dialog by activating its own GameObject.
 */
using UnityEngine;

public class FailDialog : MonoBehaviour {

	public void show () {
		gameObject.SetActive (true);
	}
}
