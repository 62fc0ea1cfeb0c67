/*
 * Shows a lock notice when this image is clicked, and hides it on the next mouse press made at
 * least 0.1 seconds later, using isActiving as the gate that a coroutine sets.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace StartScene
{
    public class LockImgHandler : MonoBehaviour, IPointerClickHandler
    {
        private bool isActiving = false;

        public GameObject lockNotice = null;

        public void OnPointerClick(PointerEventData eventData)
        {
            lockNotice.SetActive(true);
            StartCoroutine(MakeADelay());
        }
        private void OnEnable()
        {
            isActiving = false;
            // Child 1 is the notice, and it is hidden again on every enable.
            lockNotice = this.transform.GetChild(1).gameObject;
            lockNotice.SetActive(false);
        }
        private void Update()
        {
            // The gate stays false for 0.1 seconds after a click, so a press in that window does
            // not close the notice.
            if (Input.GetMouseButtonDown(0) && isActiving == true)
            {
                lockNotice.SetActive(false);
                isActiving = false;
            }
        }
        IEnumerator MakeADelay()
        {
            yield return new WaitForSeconds(0.1f);
            isActiving = true;
        }
    }

}
