/*
 * Switches between the chapter list and the level list under the selection page, playing a button
 * sound each time and showing an ad when returning to the chapters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
    public class SelectedPageController : Singleton<SelectedPageController>
    {
        public GameObject ChaptersGO;
        public GameObject LevelsGO;
        public GameObject topBarBg;

        void Start()
        {
            // Children 1 and 2 are the two panels, and these assignments replace any Inspector
            // values.
            ChaptersGO = transform.GetChild(1).gameObject;
            LevelsGO = transform.GetChild(2).gameObject;
            if (GlobalConfig.IS_IPHONEX)
            {
                // Enlarges the top bar background 1.2 times when GlobalConfig.IS_IPHONEX is set.
                topBarBg.transform.localScale = Vector3.one * 1.2f;
            }
        }

        public void EnterLevelPanel()//切换到关卡界面
        {
            ChaptersGO.SetActive(false);
            // Activating LevelsGO runs LevelsManager.OnEnable, which reads
            // CurrentChapterIndex. That is why ChapterImgHandler saves the index first.
            LevelsGO.SetActive(true);
            AudioManager.Instance.PlayAudioEffect("button", 1);
        }
        public void EnterChapterPanel()//返回顶级章节界面
        {
            Object.FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "4", "点击关卡界面返回按钮弹出广告");
            ChaptersGO.SetActive(true);
            LevelsGO.SetActive(false);
            AudioManager.Instance.PlayAudioEffect("button", 1);
        }

    }
}
