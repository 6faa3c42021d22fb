/*
 * A safe combination dial. `Rotate` steps a dial index left or right, and `Update` animates the
 * `brojke` object toward the matching target rotation. While it turns, `canRotate` blocks all
 * input. Each digit of `code` must be reached by turning in the expected direction and then
 * confirmed with `Click`, and the expected direction alternates starting with right. A wrong
 * confirm resets progress and spins the dial back. The fifth confirmed digit runs `Finish`, which
 * removes items and colliders and shows the opened safe. Hint mode accepts digits in either
 * direction and reports steps to `HintWithAssets`, and a UV lamp item can be pressed and released
 * through `aimc`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SefAmbulanta : MonoBehaviour
{
    public GameObject brojke, otvorenSef, otvorenSefSprite, pointer;
    public BoxCollider bc;
    public AssetBar ab;
    int index;
    public int count;
    int passcode;
    public GameObject[] toDisable;
    public BoxCollider[] toDestroy;
    /// <summary>
    /// Target rotations for each dial stop; `index` selects one and wraps at both ends.
    /// </summary>
    public Transform[] positions;
    /// <summary>
    /// Digits are compared against `count`, and five confirmed digits open the safe.
    /// </summary>
    public int[] code;
    /// <summary>
    /// `right` is the direction of the last turn, and `rightCorrectSide` is the direction the
    /// current digit must be reached from.
    /// </summary>
    bool canRotate, right, rightCorrectSide;
    bool stetoskopPlaced;

    public AssetItemMouseController aimc;
    public void SetStetoskopTrue()
    {
        stetoskopPlaced = true;
    }

    private void Start()
    {
        count = 0;
        rightCorrectSide = true;
    }

    /// <summary>
    /// Ignores input while the dial is animating; otherwise it moves one stop, starts the animation
    /// and gives feedback if the new stop is the wanted digit.
    /// </summary>
    public void Rotate(string s)
    {
        if (!canRotate)
        {
            if (s == "right")
            {
                index++;
                right = true;
                if (index >= positions.Length)
                {
                    index = 0;
                }
            }
            else if (s == "left")
            {
                index--;
                right = false;
                if (index < 0)
                {
                    index = positions.Length - 1;
                }
            }

            canRotate = true;
            // Index 10 reads as digit 0, so with eleven stops both the first and the last stop
            // count as 0.
            count = index;

            if (count == 10)
            {
                count = 0;
            }

            // A match while turning only gives feedback (a sound if the stethoscope was placed,
            // and a hint step); the digit is not accepted until `Click`.
            if (count == code[passcode] && right && rightCorrectSide)
            {
                Debug.Log("Good right play sound");
                if (stetoskopPlaced)
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SEF_POGODAK);
                }
                SetNextStepDone();
            }
            else if (count == code[passcode] && !right && !rightCorrectSide)
            {
                Debug.Log("Good left play sound");
                if (stetoskopPlaced)
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SEF_POGODAK);
                }
                SetNextStepDone();
            }
        }
    }


    /// <summary>
    /// Confirms the current stop: a correct digit from the expected side advances `passcode` and
    /// flips the expected side, and anything else calls `Mistake`.
    /// </summary>
    public void Click()
    {
        if (!canRotate)
        {
            if (count == code[passcode] && right && rightCorrectSide)
            {
                passcode++;
                rightCorrectSide = false;
                SetNextStepDone();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                if (passcode == 5)
                {
                    StartCoroutine(Finish());
                }
            }
            else if (count == code[passcode] && !right && !rightCorrectSide)
            {
                passcode++;
                rightCorrectSide = true;
                SetNextStepDone();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                if (passcode == 5)
                {
                    StartCoroutine(Finish());
                }
            }
            else if (hint && count == code[passcode])
            {
                // In hint mode a matching digit is accepted from either side, and the expected
                // side is then set to left rather than flipped.
                SetNextStepDone();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
                passcode++;
                rightCorrectSide = false;
                if (passcode == 5)
                {
                    StartCoroutine(Finish());
                }
            }
            else
            {
                Mistake();
            }
            // The pointer is hidden after every click the dial accepts, right or wrong.
            pointer.SetActive(false);
        }
    }

    void SetNextStepDone()
    {
        if (hint)
        {
            HintWithAssets.instance.SetNextStepDone();
        }
    }

    /// <summary>
    /// Returns to the first digit with right expected. `index` 0 together with `canRotate` true
    /// makes `Update` spin the dial back to stop 0 and blocks input until it arrives.
    /// </summary>
    void Mistake()
    {
        Debug.Log("Mistake Reset");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);

        index = 0;
        count = 0;
        rightCorrectSide = true;
        passcode = 0;
        canRotate = true;
    }
    /// <summary>
    /// Resets like `Mistake` but silently, and also turns hint mode on.
    /// </summary>
    public void Reset()
    {
        Debug.Log("Mistake Reset");

        passcode = 0;
        rightCorrectSide = true;
        hint = true;
        index = 0;
        count = 0;
        canRotate = true;
    }

    /// <summary>
    /// Removes colliders and four asset-bar items at once. After 0.75 seconds it hides `toDisable`,
    /// plays the opening sound and shows the open safe.
    /// </summary>
    IEnumerator Finish()
    {
        Debug.Log("Finish");
        foreach (BoxCollider c in toDestroy)
        {
            Destroy(c);
        }
        
        ab.RemoveFromAssets(ab.assets[0]);
        ab.RemoveFromAssets(ab.assets[1]);
        ab.RemoveFromAssets(ab.assets[2]);
        ab.RemoveFromAssets(ab.assets[3]);
        bc.enabled = false;
        toDestroy[5].gameObject.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(7);

        yield return new WaitForSeconds(0.75f);
        foreach (GameObject g in toDisable)
        {
            g.SetActive(false);
        }

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SAFE_OPENING);
        otvorenSef.SetActive(true);
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();
        otvorenSefSprite.SetActive(true);
    }

    /// <summary>
    /// Turns at 350 degrees per second, so a 90 degree step takes about 0.26 seconds. Input unlocks
    /// only once the rotation equals the target.
    /// </summary>
    private void Update()
    {

        if (canRotate)
        {
            brojke.transform.rotation = Quaternion.RotateTowards(brojke.transform.rotation, positions[index].rotation, 350 * Time.deltaTime);
            if (brojke.transform.rotation == positions[index].rotation)
            {
                canRotate = false;
            }
        }

    }
    bool once;
    bool hint;
    /// <summary>
    /// The `once` guard makes only the first call mark hint step 10 and count toward `hintDone`.
    /// </summary>
    public void UVLightHint()
    {
        if (!once)
        {
            HintWithAssets.instance.SetStepDone(10);
            pointer.SetActive(false);
            hintDone();
            once = true;
        }
    }
    int hintSef = 0;
    /// <summary>
    /// On the second and later calls it removes the click and close listeners from the object of
    /// `toDestroy[5]`.
    /// </summary>
    public void hintDone()
    {


        hintSef++;
        if (hintSef >= 2)
        {
            toDestroy[5].gameObject.GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(7);
            toDestroy[5].gameObject.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(6);
        }
    }

    /// <summary>
    /// Reacts only when the selected asset-bar item has that exact name; it shows `aimc` and starts
    /// its press and movement.
    /// </summary>
    public void onUVPress()
    {
        if (AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "16.1.AB-UV Lampa")
            {
                aimc.gameObject.SetActive(true);
                aimc.Pressed();
                aimc.setMove(true);
            }
        }
    }
    public void onUVRelease()
    {
        if (AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "16.1.AB-UV Lampa")
            {
                aimc.Relesed();
            }
        }
    }
}
