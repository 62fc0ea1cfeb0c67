/*
 * Builds strokes from InputHelper callbacks polled each Update. Touch down starts a new point
 * list, and moves add points at least 0.1 from the last one kept. Touch up turns a stroke of two
 * or more points into a Line object, with a LineRenderer and an EdgeCollider2D over the same
 * points, then calls GameController.startPlay after every such line.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Turns each stroke into a line with a collider; the first line starts play.
/// </summary>
public class DrawingManager : MonoBehaviour {

	public List<Vector3> newVerticies = new List<Vector3> ();
	private const float minDistance = 0.1f;

	private InputHelper inputHelper = new InputHelper ();

	void Awake () {
		inputHelper.onTouchDown = onTouchDown;
		inputHelper.onTouchMove = onTouchMove;
		inputHelper.onTouchUp = onTouchUp;
	}

	void Update () {
		inputHelper.mouseInput ();
		inputHelper.touchInput ();
	}

	void onTouchDown (Vector3 position) {
		newVerticies = new List<Vector3> () { position };
	}

	void onTouchMove (Vector3 position) {
		// Moves before any touch down are ignored, and a move 0.05 past the last kept point is
		// dropped until the pointer is 0.1 away.
		if (newVerticies.Count > 0 && Vector3.Distance (newVerticies [newVerticies.Count - 1], position) >= minDistance) {
			newVerticies.Add (position);
		}
	}

	void onTouchUp (Vector3 position) {
		// A tap leaves a single point and makes no line.
		if (newVerticies.Count < 2) {
			return;
		}
		GameObject line = new GameObject ("Line");
		LineRenderer lineRenderer = line.AddComponent<LineRenderer> ();
		lineRenderer.positionCount = newVerticies.Count;
		lineRenderer.SetPositions (newVerticies.ToArray ());
		Vector2[] points = new Vector2[newVerticies.Count];
		for (int i = 0; i < points.Length; i++) {
			points [i] = newVerticies [i];
		}
		line.AddComponent<EdgeCollider2D> ().points = points;
		GameController.instance.startPlay ();
	}
}
