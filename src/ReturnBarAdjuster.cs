using UnityEngine;

public class ReturnBarAdjuster : MonoBehaviour
{

    /// <summary>
    /// Pushes the bar down on IS_IPHONEX; measured in world units via transform.position.
    /// </summary>
    public int UIdown = 27;
    // Start is called before the first frame update
    void Start()
    {
        if (GlobalConfig.IS_IPHONEX)
        {
            transform.position += Vector3.down *  UIdown;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
