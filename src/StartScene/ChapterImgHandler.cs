/*
 * Handles a click on a chapter image: if the parent EachChapter is unlocked, it shows an ad, saves
 * the chapter number taken from the clicked object's parent name under CurrentChapterIndex, and
 * opens the level panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using UnityEngine.UI;

namespace StartScene
{
    public class ChapterImgHandler : MonoBehaviour, IPointerClickHandler
    {
        
        //接收点击事件
        public void OnPointerClick(PointerEventData eventData)
        {
            bool isUnlock = this.transform.parent.GetComponent<EachChapter>().IsUnlock;
            if (isUnlock)
            {
                Object.FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "4", "点击选择关卡按钮弹出广告");

                string receivedName = eventData.pointerPress.transform.parent.name;//取得点击这个关卡的物体父实例名称，处理字符串滤出标识
                // Keeps only the digits, so a parent named "Chapter_3" gives 3; digits in two
                // places are joined into one number, and a name with no digits makes int.Parse
                // throw.
                string stageStringIndex = Regex.Replace(receivedName, "[^0-9]+", string.Empty);
                int stageIndex = int.Parse(stageStringIndex);//取得点击的关卡
                PlayerPrefs.SetInt("CurrentChapterIndex", stageIndex);//把关卡信息存储到本地
                SelectedPageController.Instance.EnterLevelPanel();
            }
        }

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
