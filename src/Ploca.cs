/*
 * A nine-button board puzzle in which each click cycles a button's sprite colour through white,
 * green, red, blue and back to white, and moves that button's weight into the running sum for its
 * colour. The three sums are checked against fixed targets after every click, and a chip lights
 * for each target reached. When all three match, the puzzle marks hint steps, enables the fan,
 * changes where the `srafciger` item goes and which release listeners it has, removes the
 * colliders, and closes the mini game after a delay. While a hint is playing, clicks that move a
 * button into its solution colour advance the hint.
 */
using UnityEngine;

public class Ploca : MonoBehaviour
{
    /// <summary>
    /// A button's state is read only from its sprite colour, so these three colours must differ
    /// from each other and from white, which is the empty state.
    /// </summary>
    public Color green, red, blue;

    public GameObject chipOne, chipTwo, chipThree, ploca, srafciger, plocaTwo, error, pointer;

    /// <summary>
    /// Button positions in this array are the indices that `toAddOrRemove` and `getHintID` map.
    /// </summary>
    public GameObject[] numbers;
    public Animator fan;

    /// <summary>
    /// Running sums of the weights currently coloured green, red and blue.
    /// </summary>
    int valueOne, valueTwo, valueThree;
    int count;

    /// <summary>
    /// Advances button `index` one colour step, moving its weight between the sums, then recomputes
    /// which chips are lit and either finishes the puzzle or plays a key sound.
    /// </summary>
    public void Click(int index)
    {
        // Green to red moves the weight from the green sum to the red sum.
        if (numbers[index].GetComponent<SpriteRenderer>().color == green)
        {
            valueOne -= toAddOrRemove(index);
            valueTwo += toAddOrRemove(index);
            if (getHintID(index) == 1)
            {
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    pointer.SetActive(false);
                }
            }
            numbers[index].GetComponent<SpriteRenderer>().color = red;
        }
        else if (numbers[index].GetComponent<SpriteRenderer>().color == red)
        {
            // Red to blue moves the weight from the red sum to the blue sum.
            numbers[index].GetComponent<SpriteRenderer>().color = blue;
            valueTwo -= toAddOrRemove(index);
            valueThree += toAddOrRemove(index);
            if (getHintID(index) == 2)
            {
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    pointer.SetActive(false);
                }
            }
        }
        else if (numbers[index].GetComponent<SpriteRenderer>().color == blue)
        {
            // Blue back to white takes the weight out of every sum.
            numbers[index].GetComponent<SpriteRenderer>().color = Color.white;
            valueThree -= toAddOrRemove(index);
        }
        else
        {
            // Any colour other than the three (white at the start or after `Reset`) becomes green,
            // so every button enters the cycle here.
            numbers[index].GetComponent<SpriteRenderer>().color = green;
            valueOne += toAddOrRemove(index);
            // Hint group 0 is the green group; the hint advances only when a button reaches the
            // colour of its own group.
            if (getHintID(index) == 0)
            {
                if (HintWithAssets.instance.playHint)
                {
                    HintWithAssets.instance.SetNextStepDone();
                    pointer.SetActive(false);
                }
            }
        }

        // The lit-chip count is rebuilt from zero on every click, so a chip goes dark again when
        // its sum moves off target.
        count = 0;
        // Targets are 48, 27 and 35, for example green 48 = 23 + 12 + 13 from buttons 0, 1 and 6.
        if (valueOne == 48)
        {
            chipOne.SetActive(true);
            count++;
        }
        else
        {
            chipOne.SetActive(false);
        }
        if (valueTwo == 27)
        {
            chipTwo.SetActive(true);
            count++;
        }
        else
        {
            chipTwo.SetActive(false);
        }
        if (valueThree == 35)
        {
            chipThree.SetActive(true);
            count++;
        }
        else
        {
            chipThree.SetActive(false);
        }


        // Chip visibility has just changed, so the zoom animation collects the current sprites
        // again for its fade.
        transform.parent.GetComponent<ZoomAnimation>().GetNewSpritesForFadeOut();

        if (count == 3)
        {
            Debug.Log("Finished");
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            // Without a running hint, hint steps 4 to 12 are all marked done at once.
            if (!HintWithAssets.instance.playHint)
            {
                HintWithAssets.instance.SetStepDone(4);
                HintWithAssets.instance.SetStepDone(5);
                HintWithAssets.instance.SetStepDone(6);
                HintWithAssets.instance.SetStepDone(7);
                HintWithAssets.instance.SetStepDone(8);
                HintWithAssets.instance.SetStepDone(9);
                HintWithAssets.instance.SetStepDone(10);
                HintWithAssets.instance.SetStepDone(11);
                HintWithAssets.instance.SetStepDone(12);
            }

            fan.enabled = true;
            // From now on the `srafciger` item targets `plocaTwo`, and the calls below switch its
            // release listeners on or off by index.
            srafciger.GetComponent<AssetItemMouseController>().destination = plocaTwo;

            plocaTwo.SetActive(true);
            error.SetActive(false);
            ploca.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(6);

            srafciger.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(0);
            srafciger.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(1);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(2);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(3);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(4);
            srafciger.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(5);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(6);
            srafciger.GetComponent<AssetItemMouseController>().DeactivateOnDestinationReleased(7);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(8);
            srafciger.GetComponent<AssetItemMouseController>().ActivateOnDestinationReleased(10);

            // Removing the button and board colliders stops any further clicks on the solved
            // puzzle.
            for (int i = 0; i < numbers.Length; i++)
            {
                Destroy(numbers[i].GetComponent<BoxCollider>());
            }
            Destroy(ploca.GetComponent<BoxCollider>());

            // The mini game closes through `Delay` 1.6 seconds later, not at once.
            Invoke("Delay", 1.6f);
        }
        else
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DIGITAL_KEYPAD_BUTTON);
        }
    }

    void Delay()
    {
        ploca.GetComponent<MiniGameContrloller>().Close();
    }

    /// <summary>
    /// Weight of each button; all nine sum to 110 = 48 + 27 + 35, so every button belongs to
    /// exactly one target. An index outside 0 to 8 gives 0.
    /// </summary>
    int toAddOrRemove(int value)
    {
        switch (value)
        {
            case 0:
                return 23;
            case 1:
                return 12;
            case 2:
                return 1;
            case 3:
                return 14;
            case 4:
                return 21;
            case 5:
                return 8;
            case 6:
                return 13;
            case 7:
                return 15;
            case 8:
                return 3;
        }
        return 0;
    }

    /// <summary>
    /// Solution colour group of each button: 0 green, 1 red, 2 blue. The groups reach the targets:
    /// red 1 + 8 + 15 + 3 = 27 from buttons 2, 5, 7 and 8, and blue 14 + 21 = 35 from buttons 3 and
    /// 4.
    /// </summary>
    int getHintID(int id)
    {
        switch (id)
        {
            case 0:
                return 0;
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 2;
            case 5:
                return 1;
            case 6:
                return 0;
            case 7:
                return 1;
            case 8:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Clears the sums, chips and colours. It leaves `count` as it is and does not bring back
    /// colliders destroyed on finish.
    /// </summary>
    public void Reset()
    {
        valueOne = 0;
        valueTwo = 0;
        valueThree = 0;
        chipOne.SetActive(false);
        chipTwo.SetActive(false);
        chipThree.SetActive(false);
        for (int i = 0; i < numbers.Length; i++)
        {
            numbers[i].GetComponent<SpriteRenderer>().color = Color.white;
        }
    }
}
