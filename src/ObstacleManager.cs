/*
 * Scene-wide registry of obstacles grouped by type. Each playing Obstacle registers itself and is
 * frozen as Static. activeObstacle later switches a whole group to Dynamic so it moves under
 * physics. The static instance is set in Awake, so registration must happen after that.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObstacleManager : MonoBehaviour {

	public static ObstacleManager instance;
	public Dictionary<ObstacleType,HashSet<Obstacle> > obstacles = new Dictionary<ObstacleType, HashSet<Obstacle>> ();
	void Awake () {
		instance = this;
	}

	public void addObstacle (ObstacleType type, Obstacle obstacle) {
		if (!obstacles.ContainsKey (type)) {
			// The HashSet ignores a second registration of the same obstacle.
			obstacles.Add (type, new HashSet<Obstacle> (){obstacle});
		} else {
			obstacles [type].Add (obstacle);
		}
		//防止可能出现的bug
		Rigidbody2D rd2d = obstacle.GetComponent<Rigidbody2D> ();
		if (rd2d != null) {
			rd2d.bodyType = RigidbodyType2D.Static;
		}
	}

	/// <summary>
	/// 激活ObstacleType类型下的所有障碍
	/// </summary>
	/// <param name="type">要激活的障碍类型</param>
	public void activeObstacle (ObstacleType type) {
		// A type with no registered obstacles does nothing.
		if (obstacles.ContainsKey (type)) {
			foreach (Obstacle obstacle in obstacles [type]) {
				Rigidbody2D rd2d = obstacle.GetComponent<Rigidbody2D> ();
				// An obstacle without a Rigidbody2D is skipped; the rest of that type still activate.
				if (rd2d == null)
					continue;
				rd2d.bodyType = RigidbodyType2D.Dynamic;
			}
		}
	}

	void Start () {
		
	}
	
	void Update () {
		
	}

}
