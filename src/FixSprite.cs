/*
 * Publishes the last awakened instance and its fixed-point sprite object.
 */
using UnityEngine;

public class FixSprite : MonoBehaviour {

	public static FixSprite instance;

	public GameObject ObstacleFixedPointSprite;

	void Awake () {
		instance = this;
	}
}
