/*
 * Switches the settings button animation between its open and closed states on each click, after
 * showing an ad and playing the button sound.
 */
using UnityEngine;

namespace StartScene
{
    public class StartPageSetting : MonoBehaviour
    {
        public Animator btnAnimator;

        /// <summary>
        /// Tracks which animation played last; it is false after Start, so the first click opens.
        /// </summary>
        private bool isUnfold; //按钮是否展开
        private AnimatorStateInfo info;//取得动画状态

        private void Start()
        {
            isUnfold = false;
        }
        public void OnSettingBtnClick()
        {
            Object.FindObjectOfType<SDKManager>().ShowAdvertising(ShowAdvertisingCode._CHAPING, "4", "点击主界面设置弹出广告");
            AudioManager.Instance.PlayAudioEffect("button", 1);

            if (!isUnfold)
            {
                btnAnimator.Play("Ai_SettingBtn_Open");
                isUnfold = true;
            }
            else
            {
                btnAnimator.Play("Ai_SettingBtn_Close");
                isUnfold = false;
            }

        }
    }

}
