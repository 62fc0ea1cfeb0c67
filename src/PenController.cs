/*
 * Passes the pen animation's arrival on to the moveToEnd coroutine factory and advances the
 * tutorial step counter.
 */
using UnityEngine;

public class PenController : MonoBehaviour
{
    
    public MoveToEnd moveToEnd;
    
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void OnMoveToEnd(){
        Debug.Log("moveto finish from pen!");
        // Post-increment: the coroutine gets the current currentAniIndex, then the shared counter
        // moves on to the next step.
        StartCoroutine(moveToEnd( TutorialSetting.currentAniIndex ++ ));
        
    }
}
