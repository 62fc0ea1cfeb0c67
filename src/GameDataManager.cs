using System.IO;
using UnityEngine;

/// <summary>
/// Saved progress and settings over PlayerPrefs: ten chapters of ten levels, levels counted from 1.
/// </summary>
public class GameDataManager {

	public static GameDataManager instance = new GameDataManager ();

	private const int chapterCount = 10;
	private const int levelsInChapter = 10;

	public int getLevelCount () {
		return chapterCount * levelsInChapter;
	}

	public int getChapterByLevelIndex (int level) {
		return (level - 1) / levelsInChapter + 1;
	}

	public int getChapterFirstLevelIndex (int chapter) {
		return (chapter - 1) * levelsInChapter + 1;
	}

	public int getLevelIndexByChapteAndLevel (int chapter, int level) {
		return (chapter - 1) * levelsInChapter + level;
	}

	public int getLevelForGameScene () {
		return PlayerPrefs.GetInt ("LevelForGameScene", 1);
	}

	public void setLevelForGameScene (int level) {
		PlayerPrefs.SetInt ("LevelForGameScene", level);
	}

	/// <summary>
	/// The used-ink ratio 0..1 saved when the level was won; -1 when it never was.
	/// </summary>
	public float getLevelUsedInk (int level) {
		return PlayerPrefs.GetFloat ("LevelUsedInk_" + level, -1);
	}

	public void setLevelUsedInk (int level, float usedInk) {
		PlayerPrefs.SetFloat ("LevelUsedInk_" + level, usedInk);
	}

	private bool hasStars (int level) {
		return InkHelper.usedInkToStars (getLevelUsedInk (level)) > 0;
	}

	/// <summary>
	/// 1-based number in the chapter of the first level without stars; 0 when all have stars.
	/// </summary>
	public int getFirstUnpassLevel (int chapter) {
		for (int i = 1; i <= levelsInChapter; i++) {
			if (!hasStars (getLevelIndexByChapteAndLevel (chapter, i))) {
				return i;
			}
		}
		return 0;
	}

	/// <summary>
	/// The first level of the game without stars; 0 when all have stars.
	/// </summary>
	private int getFirstUnpassLevelInGame () {
		for (int level = 1; level <= getLevelCount (); level++) {
			if (!hasStars (level)) {
				return level;
			}
		}
		return 0;
	}

	public int getFirstUnpassChapter () {
		int level = getFirstUnpassLevelInGame ();
		return level == 0 ? 1 : getChapterByLevelIndex (level);
	}

	public bool isAllLevelFinish () {
		return getFirstUnpassLevelInGame () == 0;
	}

	/// <summary>
	/// The player's own screenshot of a won level, else the preview under Resources.
	/// </summary>
	public Sprite getLevelSprite (int level, int stars) {
		string path = Application.persistentDataPath + "/screenshot/Level_" + level + ".png";
		if (stars > 0 && File.Exists (path)) {
			Texture2D texture = new Texture2D (2, 2);
			texture.LoadImage (File.ReadAllBytes (path));
			texture.name = "Level_" + level;
			return Sprite.Create (texture, new Rect (0, 0, texture.width, texture.height), new Vector2 (0.5f, 0.5f));
		}
		return Resources.Load<Sprite> ("LevelScreenShots/" + level);
	}

	public bool hasShowRate () {
		return PlayerPrefs.GetInt ("HasShowRate", 0) == 1;
	}

	public void setHasShowRate (bool value) {
		PlayerPrefs.SetInt ("HasShowRate", value ? 1 : 0);
	}

	public bool needRate () {
		return PlayerPrefs.GetInt ("NeedRate", 1) == 1;
	}

	public void setNeedRate (bool value) {
		PlayerPrefs.SetInt ("NeedRate", value ? 1 : 0);
	}

	public string getLastRateDate () {
		return PlayerPrefs.GetString ("LastRateDate", "");
	}

	public void setLastRateDate (string date) {
		PlayerPrefs.SetString ("LastRateDate", date);
	}

	public int get3StarCountSinceLastRate () {
		return PlayerPrefs.GetInt ("3StarCountSinceLastRate", 0);
	}

	public void set3StarCountSinceLastRate (int count) {
		PlayerPrefs.SetInt ("3StarCountSinceLastRate", count);
	}

	public static string getDateString () {
		return System.DateTime.Now.ToString ("yyyyMMdd");
	}
}
