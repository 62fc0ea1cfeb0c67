/*
 * Scrolls the chapter list so that a chosen chapter is in view. At Start it picks an entry by the
 * LoadStartSceneMode flag or the first unpassed chapter; on disable it moves to the last clicked
 * chapter. In both cases it goes to the first entry once all levels are finished.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
    public class ResetScrollRect : MonoBehaviour
    {
        private ScrollRect scrollRect;
        public RectTransform[] chapterTransform;

        private void OnEnable()
        {
            // Taken in OnEnable, which runs before Start, so CenterToItem has the component on
            // both paths.
            scrollRect = GetComponent<ScrollRect>();//先获得组件
        }

        void Start()//指定显示章节
        {
            if (CustomPlayerPrefs.GetInt("LoadStartSceneMode") == 1)
            {
                CenterToItem(chapterTransform[10]);
                // Clears the flag, so only the first Start after the flag is set uses the index-10
                // entry.
                CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
            }
            else
            {
                
                int pos = GameDataManager.instance.getFirstUnpassChapter();
                // getFirstUnpassChapter is treated as 1-based here, hence pos - 1.
                CenterToItem(chapterTransform[pos - 1]);
                if (GameDataManager.instance.isAllLevelFinish())
                {
                    CenterToItem(chapterTransform[0]);
                }
            }
        }
        /// <summary>
        /// Re-centers on the last clicked chapter so the list is in place when shown again. No chapter
        /// clicked yet means chapter 1.
        /// </summary>
        void OnDisable()
        {
            int chapterIndex = CustomPlayerPrefs.GetInt("CurrentChapterIndex", 1);
            CenterToItem(chapterTransform[chapterIndex - 1]);
            if (GameDataManager.instance.isAllLevelFinish())
            {
                CenterToItem(chapterTransform[0]);
            }
        }

        // Update is called once per frame
        void Update()
        {
            
        }
        /// <summary>
        /// Subtracts the target's position from the content's, both in the scroll rect's local
        /// space, then lowers the result by 4/7 of the target's height; a 700-unit target shifts it
        /// down 400 units.
        /// </summary>
        public void CenterToItem( RectTransform targetRectTransform)//画布操控锚点进行移位得到高亮标签返回控制界面
        {
            //窗口自动滚动到指定内容
            Canvas.ForceUpdateCanvases();
            //ScrollRect覆盖操作的矢量，其他我们不变
            scrollRect.content.anchoredPosition =
                    (Vector2)scrollRect.transform.InverseTransformPoint(scrollRect.content.position)
                    - (Vector2)scrollRect.transform.InverseTransformPoint(targetRectTransform.position)
                    - new Vector2(0f, targetRectTransform.sizeDelta.y * 4 / 7);
        }
    }
}
