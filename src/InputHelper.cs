/*
 * Polls mouse and first-touch input on each call and turns it into down, move, up and click
 * callbacks with world-space positions. Input over a UI element is ignored. Screen points are
 * unprojected at a depth equal to the negated camera z, which places them on the z = 0 plane for a
 * camera looking along +z. A click is an up that comes within 140 ms of the down, timed by
 * getTimestamp in Unix milliseconds.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputHelper {

	public delegate void TouchOperation(Vector3 position);

	public TouchOperation onTouchDown;
	public TouchOperation onTouchMove;
	public TouchOperation onTouchUp;
	public TouchOperation onClick;
	public long touchDownTime = 0;
	public long touchUpTime = 0;
	[HideInInspector]
	public float pressure = 1;
	/// <summary>
	/// Set only by a press made outside UI, so mouse moves and ups are reported only after a press
	/// this helper saw.
	/// </summary>
	private bool fixMouseBegan = false;
	private TouchPhase preTouchPhase;

	public void mouseInput(){
	
		EventSystem eventSystem = EventSystem.current;
		if (eventSystem != null && eventSystem.IsPointerOverGameObject ()) {
			return;
		}

		// Runs before the press check; with fixMouseBegan cleared by the last release, the press
		// frame sends only the down.
		if (Input.GetMouseButton (0) && fixMouseBegan) {
			Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			onUserTouchMove (position);
		}

		if(Input.GetMouseButtonDown(0)) {
			Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			onUserTouchDown (position);
			fixMouseBegan = true;
		}

		if (Input.GetMouseButtonUp(0) && fixMouseBegan) {
			Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, -Camera.main.transform.position.z));
			onUserTouchUp (position);
			fixMouseBegan = false;
		}
	}

	public void touchInput(){

		if (Input.touchCount > 0) {

			pressure = Input.GetTouch (0).pressure;

			// Only the first touch is tracked; a touch over UI is dropped for that frame, and
			// preTouchPhase is not updated then.
			if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject (Input.GetTouch (0).fingerId)) { 
				return;
			}

			Touch touch = Input.GetTouch (0);
			if (touch.phase == TouchPhase.Began) {
				Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -Camera.main.transform.position.z));
				onUserTouchDown (position);
			}

			if (touch.phase == TouchPhase.Moved) {
			
				Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -Camera.main.transform.position.z));

				onUserTouchMove (position);
			}

			// Comparing with the previous phase keeps a touch that stays Ended from firing a
			// second up.
			if (touch.phase == TouchPhase.Ended && preTouchPhase != TouchPhase.Ended) {
				Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -Camera.main.transform.position.z));
				onUserTouchUp (position);
			}

			// A resting finger is reported as a move, so listeners keep updating while the touch
			// pauses.
			if (touch.phase == TouchPhase.Stationary && preTouchPhase != TouchPhase.Ended) {
				Vector3 position = Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, -Camera.main.transform.position.z));
				onUserTouchMove (position);
			}

			preTouchPhase = touch.phase;
		}
	}


	void onUserTouchDown(Vector3 position){
		touchDownTime = getTimestamp ();
		if (onTouchDown != null) {
			onTouchDown(position);
		}
	}

	void onUserTouchMove(Vector3 position){
		if (onTouchMove != null) {
			onTouchMove(position);
		}
	}

	void onUserTouchUp(Vector3 position){
		touchUpTime = getTimestamp ();
		if (onTouchUp != null) {
			onTouchUp(position);
		}

		// A down-to-up time of 140 ms or less also counts as a click, sent after the up callback.
		if ((touchUpTime - touchDownTime) <= 140) {
			onUserClick (position);
		}
	}

	void onUserClick(Vector3 position){
		if (onClick != null) {
			onClick (position);
		}
	}

	public static Vector3 getCurrentMousePosition(){
		return Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y , - Camera.main.transform.position.z));
	}

	public static long getTimestamp() {
		// Milliseconds since the Unix epoch in UTC.
		System.DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
		return (long) (System.DateTime.UtcNow - epochStart).TotalMilliseconds;
	}
}
