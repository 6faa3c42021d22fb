/*
 * Sets the fish sprite's draw order each frame from its current frame name and whether it is held.
 */
using UnityEngine;


public class Fish : MonoBehaviour
{
    SpriteRenderer sr;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame

    void Update()
    {
        
        // Frames matched here draw at 7, and other fish not currently selected draw at 9. A held
        // fish with animatBio draws at 18, above both.
        if(sr.sprite.name == "ribica7" || sr.sprite.name == "ribica8" ||
            sr.sprite.name == "ribica9" || sr.sprite.name == "ribica10"||
            sr.sprite.name == "ribica11" || sr.sprite.name == "ribica12" ||
            sr.sprite.name == "ribica13" || sr.sprite.name == "ribica14" && AnimalBox.selected != this.gameObject )
        {
            if (GetComponent<animatBio>() && GetComponent<animatBio>().hold)
            {
                sr.sortingOrder = 18;
            }
            else
            {
                sr.sortingOrder = 7;
            }
        }
        else if(AnimalBox.selected != this.gameObject)
        {
            if (GetComponent<animatBio>() && GetComponent<animatBio>().hold)
            {
                sr.sortingOrder = 18;
            }
            else
            {
                sr.sortingOrder = 9;
            }
        }
    }
}
