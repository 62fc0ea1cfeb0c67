using UnityEngine;

/// <summary>
/// Level-wide tuning, read by Level and LevelInEditor; runs in edit mode so previews use it.
/// </summary>
[ExecuteInEditMode]
public class Adjustment : MonoBehaviour {

	public static Adjustment instance;

	public float characterMass = 1;
	public float characterScale = 1;
	public float targetScale = 1;

	void Awake () {
		instance = this;
	}
}
