/*
 * Startup step: makes sure the screenshot folder under persistentDataPath exists, flags tall
 * screens, then loads the Start scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Main : MonoBehaviour
{
    void Start()
    {
        string path = Application.persistentDataPath + "/screenshot/";
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        // A height/width of 2.1 or more counts as tall: 1125x2436 gives 2.165 (true), while
        // 1080x1920 gives 1.78 (false).
        GlobalConfig.IS_IPHONEX = (float)Screen.height / Screen.width >= 2.1f;
        Log.i("path" + path);
        Log.i("Application.persistentDataPath:" + Application.persistentDataPath);
        SceneManager.LoadScene("Start");
    }
}
