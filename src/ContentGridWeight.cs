/*
 * Sets this RectTransform's width once in Awake from the screen's width-to-height ratio, keeping
 * its height. The matched band is stored in the static myAspectRatio for other scripts to read.
 * Ratios here are landscape values, and the bands are tested from widest down.
 */
using UnityEngine;

public class ContentGridWeight : MonoBehaviour {

    public enum AspecRatio { _9_16, _9_15,_10_16,_10_15, _3_4, _1_2, };
    public static AspecRatio myAspectRatio;

    void Awake()
    {
        int width = Screen.width;
        int height = Screen.height;
        float aspectRatio = (float)width / (float)height;
        float xPos = 0;

        // Example: 1920x1080 gives 1.778, which passes the 1.71 test and selects _9_16. 1024x768
        // gives 1.333 and falls through to _3_4.
        if (aspectRatio >= 1.84f)
        {
            //1:2
            myAspectRatio = AspecRatio._1_2;
            xPos = 7749;
        }
        else if (aspectRatio > 1.71f)
        {
            //9:16
            myAspectRatio = AspecRatio._9_16;
            xPos = 6297;
        }
        else if (aspectRatio > 1.61f)
        {
            //9:15
            myAspectRatio = AspecRatio._9_15;
            xPos = 6196;

        }
        else if (aspectRatio > 1.51f)
        {
            //10:16
            myAspectRatio = AspecRatio._10_16;
            xPos = 5386;

        }
        else if (aspectRatio > 1.41f)
        {
            //10:15
            myAspectRatio = AspecRatio._10_15;
            xPos = 5286;


        }
        else
        {
            //3:4
            myAspectRatio = AspecRatio._3_4;
            xPos = 4894;
        }

        // Requires a RectTransform on this object.
        this.GetComponent<RectTransform>().sizeDelta = new Vector2(xPos, this.GetComponent<RectTransform>().sizeDelta.y);
    }

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
