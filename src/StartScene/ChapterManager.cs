/*
 * Builds star and unlock data for ten chapters of ten levels in Awake, reading each level's saved
 * ink use through GameDataManager and turning it into stars with InkHelper. Stars from all levels
 * are summed first, and only then is each chapter checked against a fixed threshold table, so
 * unlocking depends on the total over every chapter. The first ChapterManager to run Awake becomes
 * Instance, and EachChapter reads chapters and totalStar through it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace StartScene
{
    public class ChapterManager : MonoBehaviour
    {
        public ChapterData[] chapters = null;   //拥有的章节信息

        public int totalStar = 0;    //章节全部五星的程度（单位：颗）

        public Text totalStarText;

        /// <summary>
        /// Thresholds rise with the chapter number, so the unlocked chapters always run from 1
        /// upward and this count is also the highest unlocked chapter.
        /// </summary>
        public int currentPlayChapter = 0;

        #region Singleton
        //创建实例
        private static ChapterManager _instance = null;
        //获得实例的唯一全局访问点
        public static ChapterManager Instance
        {
            get
            {
                return _instance;
            }
        }

        #endregion

        private void Awake()
        {
            currentPlayChapter = 0;
            chapters = new ChapterData[10];//章节数目10
            for (int i = 0; i < 10; i++)
            {

                ChapterData eachChapter = new ChapterData();
                eachChapter.index = i + 1;
                eachChapter.allLevel = new LevelData[10];
                for (int j = 0; j < 10; j++)
                {
                    LevelData level = new LevelData();
                    level.index = j + 1;
                    int levelIndex = GameDataManager.instance.getLevelIndexByChapteAndLevel(i+1, j+1);
                    int starcount = InkHelper.usedInkToStars(GameDataManager.instance.getLevelUsedInk(levelIndex));
                    // Negative star results are clamped to 0 so they count as unpassed.
                    level.starCount = starcount < 0 ? 0 : starcount;
                    eachChapter.allLevel[j] = level;
                }
                totalStar += eachChapter.ChapterStar;
                chapters[i] = eachChapter;
            }
            // Runs after the build loop because unlocking needs the finished total; with 40 stars,
            // chapters 1 to 3 unlock (thresholds 0, 18, 38) and currentPlayChapter becomes 3.
            for (int j = 0; j < 10; j++)
            {
                chapters[j].isUnLock = JudgeIsUnLock(j + 1, totalStar);
                if (chapters[j].isUnLock)
                    currentPlayChapter++;
            }

            totalStarText.text = totalStar.ToString();
            // The count includes this object, so every later copy destroys itself and Instance
            // keeps the first; a copy still writes totalStarText before it leaves.
            if (FindObjectsOfType(typeof(ChapterManager)).Length > 1)
            {
                //已经存在一个实例，直接删除多余实例
                Destroy(gameObject);
                return;
            }
            _instance = this;
        }

        /// <summary>
        /// Awake runs once per object, so this data is not rebuilt when the object is enabled
        /// again.
        /// </summary>
        private void OnDisable()
        {
            chapters = null;
            totalStar = 0;
        }

        /// <summary>
        /// Returns whether starcount reaches the chapter's threshold; an index outside 1 to 10
        /// leaves needStar at 0 and unlocks.
        /// </summary>
        private bool JudgeIsUnLock(int index, int starcount)
        {
            int needStar = 0;
            switch (index)
            {
                case 1: needStar = 0; break;
                case 2: needStar = 18; break;
                case 3: needStar = 38; break;
                case 4: needStar = 58; break;
                case 5: needStar = 78; break;
                case 6: needStar = 98; break;
                case 7: needStar = 128; break;
                case 8: needStar = 158; break;
                case 9: needStar = 188; break;
                case 10: needStar = 218; break;
            }
            if (starcount >= needStar)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the same threshold table as JudgeIsUnLock, giving 0 for an index outside 1 to
        /// 10.
        /// </summary>
        public int StarNeedToUnlock(int chapterIndex, int totalStar)//获得当前关卡总共需要解锁需要多少颗星星
        {
            int needStar = 0;
            switch (chapterIndex)
            {
                case 1: needStar = 0; break;
                case 2: needStar = 18; break;
                case 3: needStar = 38; break;
                case 4: needStar = 58; break;
                case 5: needStar = 78; break;
                case 6: needStar = 98; break;
                case 7: needStar = 128; break;
                case 8: needStar = 158; break;
                case 9: needStar = 188; break;
                case 10: needStar = 218; break;
            }
            return needStar;

        }
    }
}
