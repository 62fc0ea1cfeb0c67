/*
 * Drives one chapter card: in Start it takes the chapter number from the object's name, copies
 * that chapter's data from ChapterManager, and updates the name, pass badge, lock image, star
 * count, per-level pass marks, screenshot and unlock threshold. ChapterImgHandler reads IsUnlock
 * from it when the card is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Text.RegularExpressions;

namespace StartScene
{
    public class EachChapter : MonoBehaviour
    {
        private int index;  //这个实例管理的章节标识
        private bool isUnlock;    //这个实例管理的章节是否解锁
        private bool[] isLevelPass;   //这个实例管理的关卡是否通过
        private ChapterData thisChapter;    //这个实例管理的章节的数据信息

        public Text chapterName;    //显示章节名称
        public GameObject chapterImgGO; //显示章节图片
        public GameObject lockImgGO;    //如果这个章节没解锁 显示锁
        public GameObject passSymbolGO; //通过标识
        public Image ChapterSreenShot;
        public Text ChapterStar;
        public Text StarNeeded;

        public GameObject levelSymbol;  //标识关卡数字GO
        public GameObject[] UnlockSymbol = null;    //标识关卡图片


        //暴露接口给ChapterImgHandler去读取
        public bool IsUnlock
        {
            get { return isUnlock; }
        }

        public int Index
        {
            get { return index; }
        }

        // Use this for initialization
        void Start()
        {
            // Replaces any Inspector values for these three fields with children 0, 1 and 2, so
            // the card's child order must match.
            FindReference();//找寻关联实例
            //初始化章节信息
            string stageStringIndex = Regex.Replace(this.gameObject.name, "[^0-9]+", string.Empty);
            // An object named "Chapter3" gives 3, which selects chapters[2]; this relies on
            // ChapterManager's Awake having already filled Instance.
            index = int.Parse(stageStringIndex);//确定这个章节标识
            thisChapter = ChapterManager.Instance.chapters[index - 1];
            isLevelPass = new bool[10];
            for (int i = 0; i < isLevelPass.Length; i++)
            {
                isLevelPass[i] = thisChapter.allLevel[i].isPass;
            }
            isUnlock = thisChapter.isUnLock;
            chapterName.text = "章节  " + index.ToString();
            passSymbolGO.SetActive(thisChapter.IsPass); //如果通过显示通过标识

            ChapterStar.text = thisChapter.ChapterStar.ToString()+ "/30";
            lockImgGO.SetActive(!thisChapter.isUnLock);
            UnlockSymbol = new GameObject[10];
            // Loops on UnlockSymbol's length of ten but only toggles the first grandchild under
            // each of levelSymbol's first ten children, so levelSymbol needs at least ten
            // children.
            for (int i = 0; i < UnlockSymbol.Length; i++)
            {
                levelSymbol.transform.GetChild(i).GetChild(0).gameObject.SetActive(isLevelPass[i]);
            }
            int levelIndex = GameDataManager.instance.getChapterFirstLevelIndex(index);
            // The preview image is the chapter's first level, chosen with that level's star count.
            ChapterSreenShot.sprite = GameDataManager.instance.getLevelSprite(levelIndex, InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(levelIndex)));
            // Shows this chapter's threshold even when the chapter is already unlocked.
            StarNeeded.text = ChapterManager.Instance.StarNeedToUnlock(index, ChapterManager.Instance.totalStar) + "";

        }

        public void FindReference()
        {
            chapterImgGO = this.transform.GetChild(0).gameObject;
            ChapterStar = this.transform.GetChild(1).GetComponentInChildren<Text>();
            levelSymbol = this.transform.GetChild(2).gameObject;
        }
    }
}
