/*
 * Fills one level button each time it is enabled: it reads the chosen chapter from PlayerPrefs,
 * takes the level number from its own name, looks up the game-wide level index and the LevelData
 * held by LevelsManager, and shows the number, pass mark, stars and screenshot.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Text.RegularExpressions;

namespace StartScene
{
    public class EachLevel : MonoBehaviour
    {
        private int levelIndex;//存储这个关卡的标识
        private int currentChapter;

        public GameObject[] stars;//存储这个关卡的星星

        [SerializeField]
        private LevelData thisLevel;//根据LevelManages的管理得到这个实例管理的关卡数据

        public Image isPassImg;//显示关卡是否通过
        public Image levelScreenshot;
        public Text levelIndexText;

        // Use this for initialization
        void OnEnable()
        {
            //数据管理部分
            currentChapter = PlayerPrefs.GetInt("CurrentChapterIndex", 1);
            // Child order is fixed: child 1 is the pass image, child 2 the number text, and
            // children 6 to 8 the three stars; any Inspector values for these are replaced.
            isPassImg = transform.GetChild(1).GetComponent<Image>();
            levelIndexText = transform.GetChild(2).GetComponent<Text>();
            //截取名字标识出关卡数字
            stars = new GameObject[3];
            for (int i = 0, j = 6; i < 3; i++, j++)
            {
                stars[i] = transform.GetChild(j).gameObject;
                stars[i].SetActive(false);
            }

            string stageStringIndex = Regex.Replace(this.gameObject.name, "[^0-9]+", string.Empty);
            // The in-chapter number from 1 to 10, used both for the game-wide index lookup and as
            // levels[levelIndex - 1].
            levelIndex = int.Parse(stageStringIndex);
            int levelIndexInGame = GameDataManager.instance.getLevelIndexByChapteAndLevel(currentChapter, levelIndex);
            levelIndexText.text = levelIndexInGame.ToString();
            // LevelsManager fills levels in its OnEnable from the same prefs key, so both read the
            // same chapter.
            thisLevel = LevelsManager.Instance.levels[levelIndex - 1];
            //读取当前章节信息，获得这个实例管理的关卡数据和章节数据
            //表现部分
            if (!thisLevel.isPass)
            {
                isPassImg.gameObject.SetActive(false);
                foreach (GameObject go in stars)
                {
                    go.SetActive(false);
                }
            }
            else
            {
                isPassImg.gameObject.SetActive(true);
                // Lights the first starCount stars; the setup loop above has already hidden all
                // three.
                for (int i = 0; i < thisLevel.starCount; i++)
                {
                    stars[i].SetActive(true);
                }
            }

            levelScreenshot.sprite = GameDataManager.instance.getLevelSprite(levelIndexInGame, thisLevel.starCount);
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
