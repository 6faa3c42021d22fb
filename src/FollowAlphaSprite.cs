/*
 * Each frame, copies the alpha of spriteRenderer's SpriteRenderer onto this object's TextMesh and
 * keeps the text's own RGB.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowAlphaSprite : MonoBehaviour
{
    public GameObject spriteRenderer;
    void Update()
    {
        Color c = GetComponent<TextMesh>().color;
        c.a = spriteRenderer.GetComponent<SpriteRenderer>().color.a;
        GetComponent<TextMesh>().color = c;
    }
}
