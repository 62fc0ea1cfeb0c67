/*
 * An Obstacle variant that forwards Start and Update to its base, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class GreenObstacle : Obstacle {

	public void Start () {
		base.Start ();
	}
	
	void Update () {
		base.Update ();
	}
}
