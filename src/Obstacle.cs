/*
 * Edit-mode tool that gives an obstacle the sprite, mesh and collider components for its chosen
 * shape and colours them by obstacleType. Every Update compares shape with preShape. When they
 * differ, the old shape's components are destroyed and the new shape's components are added.
 * Otherwise the colour, polygon mesh and custom sprite are kept in sync. In play mode Start also
 * registers the obstacle with ObstacleManager under its type, which needs ObstacleManager.instance
 * to be set already.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Obstacle : MonoBehaviour
{
	[Header("普通障碍设置区")]
	[Header("设置障碍形状")]
	public ObstacleShape shape;
	[Header("自定义形状图片（上文选择Custom方可设置该属性）")]
	public Sprite customObstacleImg;

	[Header("非操作区域")]
	[Space(20)]
	public PhysicsMaterial2D physicsMaterial2D;
	public  ObstacleType obstacleType;
	public Color obstacleTypeColor;
	public Material polygonMeshMaterial;
	public Sprite squareSprite;
	public Sprite circleSprite;

	/// <summary>
	/// The shape whose components currently exist. deleteCurrentTypeData and refreshColor read it
	/// rather than shape, so it is updated only after the components change.
	/// </summary>
	ObstacleShape preShape;
	/// <summary>
	/// The last sprite the custom collider was built from; a mismatch triggers a collider rebuild.
	/// </summary>
	Sprite preCustomObstacleSprite;

	public void Start ()
	{
		
		StartOnEditor ();
		if (Application.isPlaying) {
			ObstacleManager.instance.addObstacle (obstacleType, this);
		}
	}
	void StartOnEditor () {
		preShape = shape;
		if (shape == ObstacleShape.Custom) {
			preCustomObstacleSprite = gameObject.GetComponent<SpriteRenderer> ().sprite;
		}

	}
	public void Update ()
	{
		UpdateOnEditor ();
	
	}
	void UpdateOnEditor () {
		// The image is cleared whenever the shape is not Custom, so choosing Custom again starts
		// without a sprite.
		if(shape != ObstacleShape.Custom) {
			customObstacleImg = null;
		}

		if (preShape != shape) {
			onShapeChange ();
		} else {
			// None has no renderer, so getColor would find no component to read.
			if (shape != ObstacleShape.None)
				updateTypeData ();
		}
	}

	void onShapeChange () {
		if (shape == ObstacleShape.None) {
			deleteCurrentTypeData ();
			preShape = shape;
			return;
		}
		// When coming from None there is nothing to remove.
		if (preShape != ObstacleShape.None) {
			deleteCurrentTypeData ();
		}
		initTypeData ();
		preShape = shape;
	}

	void deleteCurrentTypeData () {
		switch (preShape) {
		case ObstacleShape.Square:
			DestroyImmediate (gameObject.GetComponent<SpriteRenderer> ());
			break;
		case ObstacleShape.Circle:
			DestroyImmediate (gameObject.GetComponent<SpriteRenderer> ());
			break;
		case ObstacleShape.Polygon:
			DestroyImmediate (gameObject.GetComponent<ColliderToMesh> ());
			DestroyImmediate (gameObject.GetComponent<MeshFilter> ());
			DestroyImmediate (gameObject.GetComponent<MeshRenderer> ());
			break;
		case ObstacleShape.Custom:
			DestroyImmediate (gameObject.GetComponent<SpriteRenderer> ());
			break;

		}

		// The collider is removed for every shape, including the PolygonCollider2D of Polygon and
		// Custom.
		DestroyImmediate (GetComponent<Collider2D> ());
	}

	void updateTypeData () {
		// The colour is rewritten only when the shown colour differs from the type colour, for
		// example after obstacleType or obstacleTypeColor is edited.
		if (getColor () != obstacleTypeToColor ()) {
			refreshColor ();
		}
		switch (shape) {
		case ObstacleShape.Square:
			break;
		case ObstacleShape.Circle:
			break;
		case ObstacleShape.Polygon:
			GetComponent<ColliderToMesh> ().draw ();
			break;
		case ObstacleShape.Custom:
			SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer> ();
			sr.sprite = customObstacleImg;
			// The collider is rebuilt only when the sprite changes. A fresh PolygonCollider2D
			// takes its outline from the new sprite, and a null sprite leaves the object with no
			// collider.
			if (preCustomObstacleSprite != sr.sprite) {
				DestroyImmediate (gameObject.GetComponent<PolygonCollider2D> ());
				if (sr.sprite != null) {
					gameObject.AddComponent<PolygonCollider2D> ().sharedMaterial = physicsMaterial2D;
				}
				preCustomObstacleSprite = sr.sprite;
			}
			break;
		default:
			break;
		}

	}
	/// <summary>
	/// 设置障碍属性时调用，用于初始化这些属性
	/// </summary>
	void initTypeData () {
		Collider2D col = null;
		switch (shape) {
		case ObstacleShape.Square:
			SpriteRenderer sqsr = gameObject.AddComponent<SpriteRenderer> ();
			sqsr.sprite = squareSprite;
			sqsr.color = obstacleTypeToColor ();
			col = gameObject.AddComponent<BoxCollider2D> ();
			break;
		case ObstacleShape.Circle:
			SpriteRenderer csr = gameObject.AddComponent<SpriteRenderer> ();
			csr.sprite = circleSprite;
			csr.color = obstacleTypeToColor ();
			col = gameObject.AddComponent<CircleCollider2D> ();
			break;
		case ObstacleShape.Polygon:
			ColliderToMesh ctm = gameObject.AddComponent<ColliderToMesh> ();
			ctm.meshRendererMaterial = polygonMeshMaterial;
			ctm.color = obstacleTypeToColor ();
			col = gameObject.GetComponent<PolygonCollider2D> ();
			Vector2[] points = new Vector2[3];
			// mR = sin 60° ≈ 0.866, so the path is (0, 0.866), (-1, -0.866), (1, -0.866): an
			// equilateral triangle with sides of 2.
			float mR = (float)System.Math.Sin ((System.Math.PI / 3d));
			points [0] = new Vector2 (0, mR);
			points [1] = new Vector2 (-1, -mR);
			points [2] = new Vector2 (1, -mR);
			((PolygonCollider2D)col).SetPath (0, points);
			break;
		case ObstacleShape.Custom:
			SpriteRenderer ccsr = gameObject.AddComponent<SpriteRenderer> ();
			//csr.sprite在这里是没有改变的，在updateTypeData改变
			ccsr.color = obstacleTypeToColor ();
			col = gameObject.AddComponent<PolygonCollider2D> ();
			break;
		default:
			break;
		}
		// None, and any case that yields no collider, skips the material.
		if (col != null) {
			col.sharedMaterial = physicsMaterial2D;
		}
	}

	/// <summary>
	/// Polygon keeps its colour on ColliderToMesh; every other shape keeps it on the
	/// SpriteRenderer.
	/// </summary>
	public Color getColor () {
		if (shape != ObstacleShape.Polygon) {
			return GetComponent<SpriteRenderer> ().color;
		} else {
			return GetComponent<ColliderToMesh> ().color;
		}
	}

	public void refreshColor () {
		if (preShape != ObstacleShape.Polygon) {
			GetComponent<SpriteRenderer> ().color = obstacleTypeToColor (); 
		} else {
			ColliderToMesh ctm = GetComponent<ColliderToMesh> ();
			ctm.color = obstacleTypeToColor ();
			ctm.draw ();
		}
	}

	/// <summary>
	/// Normal obstacles always use RGB (11,153,199); other types take obstacleTypeColor from the
	/// inspector.
	/// </summary>
	public Color obstacleTypeToColor () {
		switch (obstacleType) {
		case ObstacleType.Normal:
			return new Color (11f / 255f, 153f / 255f, 199f / 255f, 1f);
		}
		return obstacleTypeColor;
	}

}
