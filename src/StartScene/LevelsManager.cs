/*
 * On each enable, builds LevelData for the saved chapter from GameDataManager ink records, sums
 * its stars and passed levels, finds the first level without stars, and fills the header labels;
 * EachLevel objects then read levels through Instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
    /// <summary>
    /// Holds the ten levels of the chapter saved under CurrentChapterIndex. The data are built
    /// on each enable.
    /// </summary>
    public class LevelsManager : MonoBehaviour
    {
        private int currentChapterIndex = 0;
        private int starCount = 0;
        private int passedLevel = 0;
        //主要功能是统一管理关卡数据信息（数据信息储存在内存中）
        public LevelData[] levels = null;

        public Text chapterName;
        public Text starCountText;
        public Text passedLevelText;
        /// <summary>
        /// The 1-based number of the first level with no stars, or 0 when every level has stars.
        /// </summary>
        public int firstUnpassLevel;
        #region Singleton
        //创建实例
        private static LevelsManager _instance = null;
        //获得实例的唯一全局访问点
        public static LevelsManager Instance
        {
            get
            {
                return _instance;
            }
        }
        protected LevelsManager() { }

        #endregion

        private void OnEnable()
        {
            firstUnpassLevel = 0;
            currentChapterIndex = PlayerPrefs.GetInt("CurrentChapterIndex", 1);//读取点击章节的信息
            levels = new LevelData[10];//每个章节包含10个关卡
            for (int i = 0; i < 10; i++)
            {
                LevelData ld = new LevelData();
                ld.index = i + 1;
                int levelIndex = GameDataManager.instance.getLevelIndexByChapteAndLevel(currentChapterIndex, i + 1);
                int starcount = InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(levelIndex));
                // Negative star results become 0, the same as in ChapterManager.
                ld.starCount = starcount < 0 ? 0 : starcount;
                levels[i] = ld;
                // starCount and passedLevel are running sums that only OnDisable sets back to
                // zero.
                this.starCount += levels[i].starCount;
                if (levels[i].starCount > 0)
                {
                    passedLevel += 1;
                }
            }
            // For star counts 3, 2, 0, 1 and so on, this stops at i = 2 and sets firstUnpassLevel
            // to 3.
            for (int i = 0; i < levels.Length; i++)
            {
                if(levels[i].starCount == 0)
                {
                    firstUnpassLevel = i+1;
                    break;
                }
            }
            chapterName.text = "章节 " + currentChapterIndex;
            starCountText.text = starCount + "/30";
            passedLevelText.text = passedLevel + "/10";
            // A later copy destroys itself after filling its own labels, and Instance stays on the
            // first.
            if (FindObjectsOfType(typeof(LevelsManager)).Length > 1)
            {
                //已经存在一个实例，直接删除多余实例
                Destroy(gameObject);
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Drops the data. EachLevel reads levels in its OnEnable, which runs after this one's.
        /// </summary>
        private void OnDisable()
        {
            // Zeroing here keeps the next OnEnable's sums from adding onto the previous chapter's
            // totals.
            currentChapterIndex = 0;
            starCount = 0;
            passedLevel = 0;
            levels = null;
        }
        // Update is called once per frame
        void Update()
        {

        }
    }
}
