/*
 * Every frame sets the alpha of each SpriteRenderer, and of each Renderer's material, under
 * objectForFade to the alpha field. It also sets the object's active state from isActive, so
 * outside changes to these fields drive the fade.
 */
using UnityEngine;

public class ZoomAnimation : MonoBehaviour
{
    private SpriteRenderer[] sprites;
    private Renderer[] materials;
    public float alpha;
    public GameObject objectForFade;
    public bool isActive;
    // Start is called before the first frame update
    void Start()
    {
        sprites = objectForFade.transform.GetComponentsInChildren<SpriteRenderer>();
        materials = objectForFade.transform.GetComponentsInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        foreach(SpriteRenderer sp in sprites)
        {
            Color tmp = sp.color;
            tmp.a = alpha;
            sp.color = tmp;
        }

        foreach (Renderer mat in materials)
        {
            Color tmp = mat.material.color;
            tmp.a = alpha;
            mat.material.color = tmp;
        }

        objectForFade.SetActive(isActive);
    }

    public void GetNewSpritesForFadeOut()
    {
        // Includes inactive children, but refreshes only the sprite list; the materials keep the
        // set found in Start, which skipped inactive children.
        sprites = objectForFade.transform.GetComponentsInChildren<SpriteRenderer>(true);
    }
}
