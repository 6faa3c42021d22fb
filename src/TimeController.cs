/*
 * At Awake, downloads the page at LINK_ON_TIME_SERVICE. At the third occurrence of the text UTC,
 * it cuts two eight-character pieces at fixed offsets after that occurrence, joins them with an
 * underscore into DATE_TIME and logs the result.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeController : MonoBehaviour
{

    void Awake()
    {
        StartCoroutine(ServerTime());
    }

    private static string DATE_TIME;
    public static string LINK_ON_TIME_SERVICE = "http://www.whattimeisit.com/";

    /// <summary>
    /// Sets which UTC occurrence to anchor on; the offsets below are counted from it.
    /// </summary>
    private int UTC_COUNT = 3;

    IEnumerator ServerTime()
    {
        WWW w1 = new WWW(LINK_ON_TIME_SERVICE);
        yield return w1;
        int freq = 0;
        for (int i = 0; i < w1.text.Length; i++)
        {
            if (w1.text[i] == 'U' && w1.text[i + 1] == 'T' && w1.text[i + 2] == 'C')
            {
                freq++;
                if (freq == UTC_COUNT)
                {
                    string s1 = "";
                    // Characters i+71 through i+78 form the first piece; the second loop takes
                    // i+121 through i+128.
                    for (int i1 = i + 71; i1 < i + 79; i1++)
                    {
                        s1 += w1.text[i1].ToString();
                    }
                    string s2 = "";
                    for (int i1 = i + 121; i1 < i + 129; i1++)
                    {
                        s2 += w1.text[i1].ToString();
                    }
                    DATE_TIME = s1 + "_" + s2;
                    Debug.Log("+++++++++ SERVER DATE_TIME : " + DATE_TIME);
                    break;
                }
            }
        }
    }

}
