/*
 * Swaps one set of objects for another. Finish waits 0.55 seconds, turns off one set of colliders
 * and starts a per-frame crossfade that raises alpha on one list and lowers it on the other. The
 * second set of colliders is turned on when a faded-out sprite reaches zero.
 */
using UnityEngine;

public class Sir : MonoBehaviour
{
    public SpriteRenderer[] objectsToFadeOut;
    public SpriteRenderer[] objectsToFadeIn;

    public BoxCollider[] collidersToTurnOff;

    public BoxCollider[] collidersToTurnOn;

    bool finish;

    bool moveAparat;
    // Update is called once per frame
    void Update()
    {
        if(finish)
        {
            foreach (var item in objectsToFadeIn)
            {
                item.gameObject.SetActive(true);

                Color col = item.color;

                // At 0.01 per frame, a sprite goes from 0 to 1 in 100 frames.
                col.a += 0.01f;

                item.color = col;
            }

            foreach (var item in objectsToFadeOut)
            {
                
                Color col = item.color;

                col.a -= 0.01f;

                item.color = col;

                // The fade ends when any fade-out sprite reaches zero, but the loop still runs to
                // the end of this frame. With no fade-out sprites, the fade never ends.
                if(col.a <= 0)
                {
                    finish = false;

                    foreach (var item2 in collidersToTurnOn)
                    {
                        item2.enabled = true;
                    }
                }
            }
        }
    }

    public void Finish()
    {
        Invoke("StartFade", 0.55f);
    }

    void StartFade()
    {
        foreach (var item2 in collidersToTurnOff)
        {
            item2.enabled = false;
        }
        finish = true;
    }
}
