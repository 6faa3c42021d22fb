/*
 * Clicking this object enables the background's collider, plays the atlas's "OpenAtlas" animation
 * and hides this object; Close reverses all three steps, so the two calls are meant to alternate.
 */
using UnityEngine;

public class AtlasAnimationCall : MonoBehaviour {

    public GameObject atlas, background;

    public void OnMouseDown()
    {
        background.GetComponent<BoxCollider2D>().enabled = true;
        atlas.GetComponent<Animator>().Play("OpenAtlas");
        gameObject.SetActive(false);
    }

    public void Close()
    {
        background.GetComponent<BoxCollider2D>().enabled = false;
        atlas.GetComponent<Animator>().Play("OpenAtlasBack");
        gameObject.SetActive(true);
    }
}
