using UnityEngine;
using UnityEngine.UI;

namespace Demo
{
    public class LevelController : MonoBehaviour
    {
        //游戏关卡 容器
        public GameObject levelsContainer;
        //游戏关卡预制体
        public GameObject levelPrefab;
		
		//关卡总数
        public int levelCount;
        // Use this for initialization
        void Start()
        {
            // Creates tiles numbered from 1 in container order. A levelCount of zero or less
            // creates none.
            for(int i = 1; i <= levelCount; i++){
                    GameObject level = Instantiate(this.levelPrefab, this.levelsContainer.transform);
                    // The prefab must carry a Level component.
                    level.GetComponent<Level>().init(i);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
