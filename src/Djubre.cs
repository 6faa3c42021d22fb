/*
 * Sweeping sequence. Each CleanExit call, made while lopatica is active, raises the alpha of
 * lopaticaSaHranom by speed and lowers this sprite's alpha by the same amount. When this sprite
 * becomes transparent, metlaAsset is selected and hidden, and the colliders of both broom objects
 * are removed. Update then fades metla out and destroys both objects, and FinishDelay ends the
 * level 0.8 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Djubre : MonoBehaviour
{
    public GameObject lopaticaSaHranom;
    public GameObject lopatica;
    public GameObject lopaticaSenka;
    public GameObject metla;
    public GameObject metlaAsset;
    public float speed = 0.15f;

    public Level lvl;

    bool fade = false;
    bool fadeTwo = false;

    private void Update()
    {
        if (fade)
        {
            Color col = metla.GetComponent<SpriteRenderer>().color;
            // The alpha drops by 0.02 per frame, so a fully opaque metla takes 50 frames before
            // both objects are destroyed.
            col.a -= 0.02f;
            metla.GetComponent<SpriteRenderer>().color = col;

            if (col.a <= 0)
            {
                fade = false;
                Destroy(metla);
                Destroy(metlaAsset);
            }

        }
    }
    public void CleanExit()
    {

        if (lopatica.activeSelf)
        {
            if (!SoundsController.soundsController.GameSounds[80].Clip.isPlaying)
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.BROOMING);

			Color col = lopaticaSaHranom.GetComponent<SpriteRenderer>().color;
			// With speed 0.15 and this sprite starting at alpha 1, the seventh call brings it to
			// -0.05 (1 - 7 × 0.15) and triggers the finish branch below.
			col.a += speed;

			lopaticaSaHranom.GetComponent<SpriteRenderer>().color = col;

			Color colMetlaPopra = GetComponent<SpriteRenderer>().color;
			colMetlaPopra.a -= speed;

			GetComponent<SpriteRenderer>().color = colMetlaPopra;

			if (colMetlaPopra.a <= 0)
			{
				metlaAsset.GetComponent<AssetBarItem>().Select();
				metlaAsset.SetActive(false);
				Destroy(metla.GetComponent<BoxCollider>());
				Destroy(metlaAsset.GetComponent<BoxCollider>());

				fade = true;

				metlaAsset.SetActive(false);
				metlaAsset.transform.parent.GetComponent<Image>().enabled = false;

				StartCoroutine(FinishDelay());
			}
        }
    }

    IEnumerator FinishDelay()
    {
        yield return new WaitForSeconds(0.8f);

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);

        lvl.FinishLevel();
    }
}
