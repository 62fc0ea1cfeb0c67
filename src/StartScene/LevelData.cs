/*
 * Holds one level's name, number and star count; a level counts as passed only when it has more
 * than zero stars.
 */
using UnityEngine;

namespace StartScene
{
    public class LevelData
    {
        public string levelName;//关卡名字
        public int index;//关卡标识
        public int starCount;//星星个数

        public bool isPass //关卡通过标识
        {
            get
            {
                if (starCount > 0)
                    return true;
                else
                    return false;
            }
        }

    }
}
