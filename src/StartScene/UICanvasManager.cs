/*
 * Controls the start scene's screens. At Start it finds the start page, the selection page, and
 * the chapter and level panels by child order, then shows the combination named by the saved
 * LoadStartSceneMode flag. Button handlers switch pages, start the game scene, quit, open the
 * store URL and connect the rating-panel callbacks. OnApplicationQuit resets the flag to 0, so the
 * next launch opens on the start page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StartScene{
    //控制界面转换的功能脚本
    public class UICanvasManager : Singleton<UICanvasManager>
    {
        private GameObject startPageGO; //开始界面GO
        private GameObject selectedPageGO;//关卡选择界面GO
        private GameObject chapterPageGO; //章节管理界面
        private GameObject levelPageGO;//关卡管理界面

        private void InitCallback()
        {

        }

        private void OnHideUnity(bool isGameShown)
        {

        }

        void Start()
        {
            // Child 1 is the start page and child 2 the selection page, whose children 1 and 2 are
            // the chapter and level panels, the same order SelectedPageController uses.
            startPageGO = transform.GetChild(1).gameObject;//获得GO备用
            selectedPageGO = transform.GetChild(2).gameObject;
            chapterPageGO = selectedPageGO.transform.GetChild(1).gameObject;
            levelPageGO = selectedPageGO.transform.GetChild(2).gameObject;

            //初始化
            switch (CustomPlayerPrefs.GetInt("LoadStartSceneMode",0))
            {
                case 0://载入汇总界面
                    {
                        startPageGO.SetActive(true);
                        selectedPageGO.SetActive(false);
                        chapterPageGO.SetActive(true);
                        levelPageGO.SetActive(false);
                    }
                    break;
                
                case 1://回到章节界面
                    {
                        startPageGO.SetActive(false);
                        selectedPageGO.SetActive(true);
                        chapterPageGO.SetActive(true);
                        levelPageGO.SetActive(false);
                    }
                    break;

                case 2://回到关卡界面
                    {
                        startPageGO.SetActive(false);
                        selectedPageGO.SetActive(true);
                        chapterPageGO.SetActive(false);
                        levelPageGO.SetActive(true);
                    }
                    break;
                // Any other value shows only the start page and leaves the two inner panels as
                // they were.
                default:
                    {
                        startPageGO.SetActive(true);
                        selectedPageGO.SetActive(false);
                    }
                    break;
            }
        }

        private void OnApplicationQuit()
        {
            CustomPlayerPrefs.SetInt("LoadStartSceneMode", 0);
        }

        public void ShowStartPage()//切换界面到开始选项界面
        {
            selectedPageGO.SetActive(false);
            startPageGO.SetActive(true);
            AudioManager.Instance.PlayAudioEffect("button", 1);

        }

        public void ShowSelectedPage()//切换界面到选择界面
        {
            startPageGO.SetActive(false);
            selectedPageGO.SetActive(true);
            AudioManager.Instance.PlayAudioEffect("button", 1);
        }

        public void OnRatingClick()
        {
            AudioManager.Instance.PlayAudioEffect("button", 1);
            initRating();
        }

        private void initRating()
        {
            // Points the rating panel's OK and close callbacks at this object's handlers each time
            // the rating button is clicked.
            RatingPanelManager.Instance.ratingBtnClick = onRate;
            RatingPanelManager.Instance.ratingClose = onRatingClose;
        }

        public void onRatingClose()
        {

        }
        
        public void onRate(int starCount)
        {
            Log.i("onRate " + starCount);
            
            // A rating of 2 or less, including 0 or negatives, calls setNeedRate(false); 3 or 4
            // returns with no change; 5 opens the store URL and calls setNeedRate(false); anything
            // above 5 does nothing.
            if (starCount <= 2) {
                GameDataManager.instance.setNeedRate(false);
               
            } else if (starCount <= 4) {
                return;
            } else if (starCount == 5) {
                Application.OpenURL(GameConfig.GAME_APPSTORE_URL);
                GameDataManager.instance.setNeedRate(false);
            }
        }
        
        public void EnterGameScene()
        {
            // LoadScene completes on the next frame, so the ad request still runs from this scene.
            SceneManager.LoadScene("game");
            Object.FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "1", "点击开始游戏弹出广告");
        }
        
        
        public void QuitApp(){
            Application.Quit();
        }
        
        public void GoFacebook(){
            // Opens the same store URL as a five-star rating.
            Application.OpenURL(GameConfig.GAME_APPSTORE_URL);
        }
    }
}
