/*
 * Runs in edit mode as well, so a level prefab shows its character and target while it is being
 * edited. Awake creates whichever of the two is missing and places it at its marker's origin. The
 * Adjustment scales are applied in Start and then on every edit-mode Update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class LevelInEditor : MonoBehaviour {
	
	public Level level;

	void Awake () {
		level = GetComponent<Level> ();
		if (level.character == null) {
			level.character = Instantiate (level.characterPrefab, level.characterPosition.position, Quaternion.identity).GetComponent<Character> ();
			level.character.name = "Character";
			// Unlike Level.Awake, this keeps the marker and makes it the parent, so moving the
			// marker in the editor moves the spawned object with it.
			level.character.transform.parent = level.characterPosition.transform;
			level.character.transform.localPosition = Vector3.zero;
		}
		if (level.target == null) {
			level.target = Instantiate (level.targetPrefab, level.targetPosition.position, Quaternion.identity).GetComponent<Target> ();
			level.target.name = "Target";
			level.target.transform.parent = level.targetPosition.transform;
			level.target.transform.localPosition = Vector3.zero;
		}

	}

	void Start () {
		updateCATSize ();
	}
	void Update () {
		// Runs outside play mode only; during play the scale is set once, by Start.
		if (Application.isEditor && !Application.isPlaying) {
			UpdateOnEditor ();
		}
	}

	void UpdateOnEditor () {
		updateCATSize ();
	}

	public void updateCATSize () {
		float charaterScale = Adjustment.instance.characterScale;
		float targetScale = Adjustment.instance.targetScale;
		level.character.transform.localScale = new Vector3 (charaterScale, charaterScale, charaterScale);
		level.target.transform.localScale = new Vector3 (targetScale, targetScale, targetScale);
	}

}
