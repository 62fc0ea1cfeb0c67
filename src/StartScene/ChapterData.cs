/*
 * Holds one chapter's levels and unlock flag, and computes its pass state and star total from
 * those levels each time they are read.
 */
using UnityEngine;

namespace StartScene
{
    public class ChapterData
    {
        public string chapterName;      //章节名称
        public int index = 0;      //章节标识
        /// <summary>
        /// Starts as ten null slots; IsPass and ChapterStar read every slot, so ChapterManager
        /// fills all ten before they are used.
        /// </summary>
        public LevelData[] allLevel = new LevelData[10];    //章节拥有的关卡
        public bool isUnLock;   //是否达到了解锁章节的需要

        public bool IsPass
        {
            // A single level with zero stars makes the chapter unpassed, while an empty array
            // counts as passed.
            get //通过的话获得完全通过
            {
                foreach (LevelData level in allLevel)
                {
                    if (level.starCount == 0)
                        return false;
                }
                return true;
            }
        }

        //返回章节获得的星星总数
        public int ChapterStar
        {
            get
            {
                int result = 0;
                foreach (LevelData level in allLevel)
                {
                    result += level.starCount;
                }
                return result;
            }
        }
    }
}
