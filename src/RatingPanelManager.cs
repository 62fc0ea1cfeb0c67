/*
 * Rating dialog controller. Start takes the panel as the second child and its close and OK buttons
 * as the panel's first two children. It wires the buttons to callbacks that other code supplies
 * through ratingClose and ratingBtnClick. Instance is set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class RatingPanelManager : MonoBehaviour
{
    private static RatingPanelManager _instance;

    public int grade;

    public GameObject ratingPanel;
    public Button OKBtn;
    public Button CloseBtn;

    [Header("评分链接")]
    public string url;

    public OnRatingOkBtnClick ratingBtnClick;
    public OnRatingClose ratingClose;

    public static RatingPanelManager Instance {
        get { return _instance; }
    }

    void Awake()
    {
    
        _instance = this;
        
    }

   void Start()
    {
        ratingPanel = transform.GetChild(1).gameObject;

        CloseBtn = ratingPanel.transform.GetChild(0).GetComponent<Button>();
        CloseBtn.onClick.AddListener(OnCloseClick);

        OKBtn = ratingPanel.transform.GetChild(1).GetComponent<Button>();
        OKBtn.onClick.AddListener(OnOKClick);
    }

    public void OnCloseClick()
    {
        if (ratingClose != null)
        {
            ratingClose();
        }
    }

    public void OnOKClick()
    {
        // Only a grade of 5 opens the market URL. In every case the grade is passed to
        // ratingBtnClick, if one is set.
        if (grade == 5)
        {
            Application.OpenURL("market://details?id=com.example.drawgame");

            if (ratingBtnClick != null)
            {
                ratingBtnClick(5);
            }
        }
        else
        {
            

            if (ratingBtnClick != null)
            {
                ratingBtnClick(grade);
            }
            Debug.Log(grade);
            
        }

    }
}
