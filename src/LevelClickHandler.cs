/*
 * On a level button click, asks SDKManager to show an advertisement, then maps the clicked button
 * to a global level index and loads the game scene with it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

public class LevelClickHandler : MonoBehaviour
    ,IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
		FindObjectOfType<SDKManager> ().ShowAdvertising (ShowAdvertisingCode._CHAPING,"4","点击关卡按钮弹出广告");
        // Keeps only the digits of the button's grandparent name, so "Level12" gives 12; a name
        // with no digits makes int.Parse throw.
        int levelInChapter = int.Parse(Regex.Replace(eventData.pointerPress.transform.parent.parent.gameObject.name, @"[^0-9]+", string.Empty));
        // The chapter defaults to 1 when none has been saved yet.
        int currentChapter = PlayerPrefs.GetInt("CurrentChapterIndex",1);
        int currentLevel = GameDataManager.instance.getLevelIndexByChapteAndLevel(currentChapter, levelInChapter);

        GameDataManager.instance.setLevelForGameScene(currentLevel);
        SceneManager.LoadScene("game");
    }

    void Start()
    {
        
    }
    void Update()
    {
        
    }
}
