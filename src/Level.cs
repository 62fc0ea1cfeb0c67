/*
 * Spawns a level's character and target from prefabs at marker transforms and removes the markers.
 * Awake also creates the tutorial pen picture and fits the camera and level position to the screen
 * aspect. Start then copies the character mass from Adjustment.instance. Adjustment.instance,
 * GameUIController.instance and Camera.main must therefore exist before this level wakes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public Transform characterPosition;
	public Transform targetPosition;
	public GameObject characterPrefab;
	public GameObject targetPrefab;
	public TutorialSetting tutorialSetting;

	public GameObject tutorialPen;

	[HideInInspector]
	public Character character;
	[HideInInspector]
	public Target target;

	void Awake () {
		
			
		GameObject cat = GameObject.Instantiate (characterPrefab, transform);
		cat.transform.position = characterPosition.position;
		character = cat.GetComponent<Character> ();
		character.name = "Character";

		GameObject tar = GameObject.Instantiate (targetPrefab, transform);
		tar.transform.position = targetPosition.position;
		target = tar.GetComponent<Target> ();
		target.name = "Target";

		// The markers only supply positions, so they are destroyed once both objects have been
		// placed.
		Destroy (characterPosition.gameObject);
		Destroy (targetPosition.gameObject);

		tutorialSetting.penPicture=GameObject.Instantiate (tutorialPen);

		setView ();
        

	}
	void Start () {
		character.rigidbody2D.mass = Adjustment.instance.characterMass;
	}
	void Update () {
	}

	public void setView () {
		float cameraRatio = 1.77f;
		float screenRatio = (float)Screen.height / Screen.width;
		// Tall screens take this branch. A 1080x2340 screen gives ratio 2.1667, visualHeight ≈
		// 1921.8 and orthographicSize ≈ 5.005. pos.y is then ≈ 0.624 without IS_IPHONEX, or ≈
		// 0.078 when the extra 105 is subtracted.
		if (screenRatio > cameraRatio) {
			float visualHeight = 887f * screenRatio;
			float ratio = visualHeight / 1920f;
			Camera.main.orthographicSize = 5f * ratio;
			Vector2 pos = Vector2.zero;
			if (GlobalConfig.IS_IPHONEX) {
				pos.y = (visualHeight / 2 - 736 - 105 - 105) * (10f / visualHeight);
			} else {
				pos.y = (visualHeight / 2 - 736 - 105) * (10f / visualHeight);
			}
			GameUIController.instance.eitorEdges.transform.position=pos;
			transform.position = pos;

		}  else {
			Vector2 eitorSize = Vector2.zero;
			eitorSize.x = 4.6197915f;
			eitorSize.y = 7.6666665f;
			float visualHeight = 887f * screenRatio;
			float cameraSize = (visualHeight-105f)*10f/visualHeight/eitorSize.y;
			Camera.main.orthographicSize = 5 / cameraSize;
			Vector2 pos = Vector2.zero;
			// The bracket is always 52.5, so pos.y is -525/visualHeight. A 1536x2048 screen gives
			// visualHeight ≈ 1182.7, orthographicSize ≈ 4.21 and pos.y ≈ -0.44.
			pos.y = -(visualHeight / 2 - (visualHeight-105f) / 2) * (10f / visualHeight);
			GameUIController.instance.eitorEdges.transform.position=pos;
			transform.position = pos;
		}


	}
}
