/*
 * Scrolls the level list so the first unpassed level is in view. OnEnable centres on it using
 * GameDataManager. Start runs after the first OnEnable, reuses the scrollRect fetched there, and
 * repositions using LevelsManager. On first show Start's result wins; on later re-enables,
 * OnEnable's does.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResetLevelScroll : MonoBehaviour
{
    private ScrollRect scrollRect;
    public RectTransform[] levelsTransform;

    void OnEnable()
    {

        scrollRect =GetComponent<ScrollRect>();

        int index = GameDataManager.instance.getFirstUnpassLevel(CustomPlayerPrefs.GetInt("CurrentChapterIndex"));


        // Index 0 centres on the second entry; otherwise the entry at index-1 is used, so index
        // must not exceed levelsTransform.Length.
        if(index==0){
           CenterToItem(levelsTransform[1]);
        }
        else{
           CenterToItem(levelsTransform[index-1]);
        }
            
    }

    void Start()
    {
        int index = StartScene.LevelsManager.Instance.firstUnpassLevel;
        if(index==0){
            scrollRect.normalizedPosition = new Vector2(1f,1f);
            return;
        }
        // Indices 0 to 2 pin the list to normalizedPosition (1,1) instead of centring on an item.
        if(index==1||index==2){
            scrollRect.normalizedPosition = new Vector2(1f,1f);
            return;
        }


        CenterToItem(levelsTransform[index-1]);

    }
    void OnDisable(){
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void CenterToItem(RectTransform targetRectTransform)
    {
        // Forces a layout pass so the positions read below are current.
        Canvas.ForceUpdateCanvases();
        float targetPos = scrollRect.content.anchoredPosition.x;
        // Both positions are taken in the scroll view's local space. With the content at y 0 and
        // an item at y -500 with height 200, pos.y = 0 + 500 - 190 = 310. The x value keeps the
        // current anchoredPosition.x.
        Vector2 pos = (Vector2)scrollRect.transform.InverseTransformPoint(scrollRect.content.position)
                - (Vector2)scrollRect.transform.InverseTransformPoint(targetRectTransform.position)
                - new Vector2(0,targetRectTransform.sizeDelta.y * 0.95f);
        pos.x = targetPos;
        scrollRect.content.anchoredPosition = pos;
    }
}
