/*
 * Fades UI Images in from transparent toward each one's own starting alpha. Awake gathers the
 * Images, stores each alpha in startAlphaImage at the same index, and hides them. The public
 * methods set a flag, and some zero the alpha first. While a flag is set, Update raises alpha by
 * 0.02 per frame, so a fade from 0 to 1 takes 50 frames.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInImage : MonoBehaviour
{
    bool fadeIn = false;
    Image[] images;
    float[] startAlphaImage;

    public bool onlyTo = false;
    public float percent;
    bool thisOne = false;

    void Awake()
    {
        // onlyTo is read only here. When true, Awake takes the Images on this object alone; when
        // false, it also takes all children.
        if (onlyTo)
        {
            images = GetComponents<Image>();
            startAlphaImage = new float[images.Length];
        }
        else
        {
            images = transform.GetComponentsInChildren<Image>();
            startAlphaImage = new float[images.Length];
        }


        for(int i = 0; i < images.Length; i++)
        {
            startAlphaImage[i] = images[i].color.a;
            Color tmp = images[i].color;
            tmp.a = 0;
            images[i].color = tmp;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (fadeIn)
        {
            for (int i = 0; i < images.Length; i++)
            {
                Color tmpColor = images[i].color;
                tmpColor.a += 0.02f;
                // Alpha is written back only while it stays at or below the recorded start, so no
                // Image ends brighter than it began.
                if (tmpColor.a <= startAlphaImage[i])
                    images[i].color = tmpColor;

                if (tmpColor.a >= 1)
                    fadeIn = false;

                if(onlyTo)
                    if (tmpColor.a >= percent)
                        fadeIn = false;
            }

        }

        if(thisOne)
        {
            Color tmpColor = GetComponent<Image>().color;
            tmpColor.a += 0.02f;
            GetComponent<Image>().color = tmpColor;

            if (tmpColor.a >= 1)
                thisOne = false;
        }
    }

    public void FadeIn()
    {
        // Only onlyTo mode restarts the fade from zero here; otherwise the fade resumes from the
        // current alpha.
        if (onlyTo)
        {
            for (int i = 0; i < images.Length; i++)
            {
                Color tmp = images[i].color;
                tmp.a = 0;
                images[i].color = tmp;
            }
        }

        fadeIn = true;
    }

    public void FadeInNew()
    {
        for (int i = 0; i < images.Length; i++)
        {
            Color tmp = images[i].color;
            tmp.a = 0;
            images[i].color = tmp;
        }

        fadeIn = true;
    }

    public void FadeInThisOne()
    {
        thisOne = true;

        Color tmp = GetComponent<Image>().color;
        tmp.a = 0;
        GetComponent<Image>().color = tmp;
    }
}
