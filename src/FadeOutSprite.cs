/*
 * Fades SpriteRenderers by stepping their color alpha 0.02 per frame, so a full fade takes 50
 * frames. FadeOut() fades this object and its children through a flag that Update polls. The other
 * public methods start coroutines that act only on the SpriteRenderers directly on one object, not
 * on its children. The fade-in coroutine raises onFadeOut once it is done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class FadeOutSprite : MonoBehaviour
{
    SpriteRenderer[] sprites;
    public UnityEvent onFadeOut;

    bool fadeOut = false;

    void Awake()
    {
        sprites = transform.GetComponentsInChildren<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if(fadeOut)
        {
            for (int i = 0; i < sprites.Length; i++)
            {
                Color tmpColor = sprites[i].color;
                tmpColor.a -= 0.02f;
                sprites[i].color = tmpColor;

                // The first sprite to reach zero stops the fade for all of them, so sprites that
                // started at different alphas can be left partly visible.
                if (tmpColor.a <= 0)
                    fadeOut = false;
            }
        }
    }

    public void FadeOut()
    {
        fadeOut = true;
    }

    public void FadeIn(float deley)
    {
        StartCoroutine(FadingIn(deley));
    }

    public void FadeOut(GameObject obj)
    {
        StartCoroutine(FadingOut(obj));
    }

    IEnumerator FadingOut(GameObject obj)
    {
        SpriteRenderer[] spritesThis = obj.GetComponents<SpriteRenderer>();
        bool fadeingOut = false;


        while(!fadeingOut)
        {
            for (int i = 0; i < spritesThis.Length; i++)
            {
                Color tmpColor = spritesThis[i].color;
                tmpColor.a -= 0.02f;
                spritesThis[i].color = tmpColor;

                if (tmpColor.a <= 0)
                    fadeingOut = true;
            }

            yield return null;
        }
    }

    IEnumerator FadingIn(float deley)
    {
        SpriteRenderer[] spritesThis = GetComponents<SpriteRenderer>();
        // The renderers are collected before the delay, so any added during the wait are not
        // faded.
        yield return new WaitForSeconds(deley);

        bool fadeIn = false;

        while(!fadeIn)
        {
            for (int i = 0; i < spritesThis.Length; i++)
            {
                Color tmpColor = spritesThis[i].color;
                tmpColor.a += 0.02f;
                spritesThis[i].color = tmpColor;

                if (tmpColor.a >= 1)
                    fadeIn = true;
            }

            yield return null;
        }

        onFadeOut.Invoke();
    }

}
