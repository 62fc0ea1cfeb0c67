/*
 * Generic base class that keeps in a static Instance the last T whose Awake ran, with no check for
 * duplicates.
 */
using UnityEngine;

namespace StartScene
{
    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {

        private static T _instance;
        public static T Instance { get { return _instance; } }

        void Awake()
        {
            // 将当前脚本所在的对象指定为实例
            _instance = this as T;
        }
    }
}
