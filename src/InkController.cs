/*
 * Turns drawing input into an ink count. InputHelper is polled each frame, and each move reports
 * usedInk plus two units per vertex of the current stroke through onInkUsing. A touch up commits
 * the last reported total to usedInk.
 */
using UnityEngine;

public class InkController : MonoBehaviour {

	public DrawingManager drawingManager;

	[HideInInspector]
	public int limitInk = 100;
	[HideInInspector]
	public int usedInk = 0;
	/// <summary>
	/// The running total including the stroke in progress; usedInk 20 with 15 new vertices gives
	/// 50.
	/// </summary>
	private int lastonTouchMoveInkUsed = 0;

	public Delegates.CallBackWith1Params<int> onInkUsing;

	private InputHelper inputHelper = new InputHelper();

	void Awake () {
		initInput ();
	}

	void Start () {
	}

	void Update () {
		inputHelper.mouseInput ();
		inputHelper.touchInput ();
	}

	public void initInput(){
		inputHelper.onTouchDown = onTouchDown;
		inputHelper.onTouchMove = onTouchMove;
		inputHelper.onTouchUp = onTouchUp;
	}

	void onTouchDown(Vector3 position){

	}

	void onTouchUp(Vector3 position){
		if (!drawingManager.isActiveAndEnabled) {
			return;
		}

		// Commits the last reported total; if no move was reported since the previous stroke,
		// usedInk keeps its value.
		usedInk = lastonTouchMoveInkUsed;
	}

	void onTouchMove(Vector3 position){
		if (!drawingManager.isActiveAndEnabled) {
			return;
		}
		if (limitInk > 0) {
			if (onInkUsing != null) {
				lastonTouchMoveInkUsed = usedInk + InkHelper.drawingManagerLineToInk(drawingManager.newVerticies.Count);
				onInkUsing (lastonTouchMoveInkUsed);
			}
		}
	}
}
