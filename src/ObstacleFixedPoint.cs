using UnityEngine;

/// <summary>
/// Pins a target body to this point with the HingeJoint2D on the same object, and shows the shared
/// FixSprite marker in place of its own sprite.
/// </summary>
public class ObstacleFixedPoint : MonoBehaviour {
	[Header("固定的目标物体")]
	public Rigidbody2D targetRigidbody2D;

	HingeJoint2D hingeJoint2D;

	void Awake () {
		hingeJoint2D = GetComponent<HingeJoint2D>();
        GetComponent<SpriteRenderer>().enabled = false;  
        GameObject sprite = Instantiate(FixSprite.instance.ObstacleFixedPointSprite, transform);
        sprite.transform.localPosition = Vector3.zero;
        sprite.SetActive(true);
    }
	void Start () {
		hingeJoint2D.connectedBody = targetRigidbody2D;
		
	}
	public void Update () {
		// Application.isEditor is also true in editor play mode, so there the joint is reconnected
		// every frame and inspector changes take effect immediately.
		if(Application.isEditor) {
			UpdateOnEditor();
		}
	}

	void UpdateOnEditor () {
		hingeJoint2D.connectedBody = targetRigidbody2D;
	}
}
