/*
 * A level button on the demo play screen: init stores its number and shows it as text, and a click
 * saves a level name built from that number and loads the game scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Demo{
    //play界面下的关卡
    public class Level : MonoBehaviour
    {
        public static string targetLevelName;

        public Text levelIndexText;

        public int levelIndex;
        private void Start()
        {

        }
        // Update is called once per frame
        void Update()
        {

        }

        public void init(int index){
            this.levelIndex = index;
            levelIndexText.text = ""+this.levelIndex;
        }
        
        //点击每个关卡传递关卡名字
        public void onClick(){
            // The field is static, so the name is still readable after the scene load.
            targetLevelName = "关卡_"+ this.levelIndex;
            SceneManager.LoadScene("game");
        }
    }
}
