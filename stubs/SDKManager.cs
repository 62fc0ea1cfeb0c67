// Stand-in for the ad SDK manager: the ad service is not rebuilt. Each request is logged and nothing is shown.
using UnityEngine;

public class SDKManager : MonoBehaviour
{
    public void ShowAdvertising(ShowAdvertisingCode code, string id, string text)
    {
        Debug.Log("SDKManager.ShowAdvertising " + code + " " + id + " " + text);
    }
}
