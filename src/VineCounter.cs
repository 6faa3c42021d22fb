/*
 * Runs a puzzle in which each VineGenerator in vineObjs must end with vineCount equal to its
 * rightPlace. Grow and Remove (trigger drops) and ClickOnPlant (taps with the selected bar item)
 * share one flow: check the grow or remove flag, the 6 or 0 count bound and that bc.opened's name
 * contains "(Clone)", refuse a move away from the target while a hint plays, then start the
 * generator's animation, schedule CheckVinesResult and show wateringCan. CheckVinesResultDelay
 * ends the level once every goodPlace holds and runs GrowFlowerWithKey. The remaining methods
 * switch vine and background colliders around zooms and hints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VineCounter : MonoBehaviour
{
    public GameObject can1;
    public GameObject can2;
    public GameObject wateringCan;
    public BoxCollider papir;
    public BoxCollider background;
    public VineGenerator[] vineObjs;
    public BackgroundController bc;
    /// <summary>
    /// Copy of AssetBar.selected taken at the start of a move; RestoreSelected writes it back and
    /// wrong moves or the finish clear it.
    /// </summary>
    GameObject selected;
    /// <summary>
    /// grow and remove become true only through SetGrowBool and SetRemoveBool, and the finish path
    /// sets both false, which blocks all three entry points.
    /// </summary>
    bool grow;
    bool remove;
    /// <summary>
    /// Last highlight colour written by RestoreSelected; read nowhere else.
    /// </summary>
    Color on;

    public GameObject asset1;
    public GameObject asset2;

    public void Grow(OnTriggerEnterEvent otee)
    {
        // 6 is the count at which VineGenerator.GrowVines stops adding vines, so a full plant is
        // ignored here without any sound.
        if (grow && otee.otherObj.GetComponent<VineGenerator>().vineCount != 6 && bc.opened.name.Contains("(Clone)"))
        {
            // Growing a plant already above its target moves it further away, so during a hint the
            // move is refused. Example: rightPlace 2 with vineCount 4 is refused, vineCount 1 goes
            // on.
            if(HintWithAssets.instance.playHint && (otee.otherObj.GetComponent<VineGenerator>().vineCount > otee.otherObj.GetComponent<VineGenerator>().rightPlace))
            {
                Debug.Log("Wrong Can");
                TurnOffSelected();
                AssetBar.selected = null;
                selected = null;
                return;
            }

            Debug.Log("Grow on release");


            // VineGenerator turns colliders back on when its animation ends, through its own
            // background field.
            background.enabled = false;
            selected = AssetBar.selected;
            otee.otherObj.GetComponent<VineGenerator>().AddVines(1f);
            // Timing: the vines change and goodPlace is recomputed at about 1 + 0.23 + 0.25 + 0.23
            // = 1.71 s, so the 2 s check already sees this move.
            CheckVinesResult(2f);
            // RestoreSelected puts the item saved above back into AssetBar.selected 0.04 s later, with its
            // highlight at 0.6 alpha.
            Invoke("RestoreSelected", .04f);

            // The can is placed at the plant's wateringCanPos; for growing, child 1 of its first
            // child is shown and child 2 hidden, and Remove does the opposite.
            wateringCan.transform.position = otee.otherObj.GetComponent<VineGenerator>().wateringCanPos.transform.position;
            wateringCan.transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(false);
            wateringCan.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
            wateringCan.SetActive(true);
            wateringCan.GetComponent<Animator>().Play("Kantica");

            // Cleared after use, so a later call depends on the trigger setting otherObj again.
            otee.otherObj = null;
        }
    }

    void RestoreSelected()
    {
        if (selected != null)
        {
            AssetBar.selected = selected;
            var color = AssetBar.selected.GetComponent<AssetBarItem>().backgroundColor.GetComponent<Image>().color;
            // Only alpha changes; a colour (1, 0.5, 0, 0) becomes (1, 0.5, 0, 0.6).
            on = new Color(color.r, color.g, color.b, 0.6f);
            AssetBar.selected.GetComponent<AssetBarItem>().backgroundColor.GetComponent<Image>().color = on;
        }
    }

    /// <summary>
    /// Sets the alpha of AssetBar.selected's background Image to 0, keeping RGB, but only when a
    /// selection was saved by an earlier move.
    /// </summary>
    void TurnOffSelected()
    {
        if (selected != null)
        {
            var color = AssetBar.selected.GetComponent<AssetBarItem>().backgroundColor.GetComponent<Image>().color;
            Color off = new Color(color.r, color.g, color.b, 0f);
            AssetBar.selected.GetComponent<AssetBarItem>().backgroundColor.GetComponent<Image>().color = off;
        }
    }

    /// <summary>
    /// Mirrors Grow with the lower bound 0 and one vine taken away. Unlike Grow, a failed main
    /// condition plays the ERROR sound.
    /// </summary>
    public void Remove(OnTriggerEnterEvent otee)
    {
        if (remove && otee.otherObj.GetComponent<VineGenerator>().vineCount != 0 && bc.opened.name.Contains("(Clone)"))
        {
            // Removing from a plant already below its target is refused during a hint: rightPlace
            // 3 with vineCount 2 is refused, vineCount 4 goes on.
            if (HintWithAssets.instance.playHint && (otee.otherObj.GetComponent<VineGenerator>().vineCount < otee.otherObj.GetComponent<VineGenerator>().rightPlace))
            {
                Debug.Log("Wrong Can");
                TurnOffSelected();
                AssetBar.selected = null;
                selected = null;
                return;
            }

            Debug.Log("Remove on release");

            background.enabled = false;
            selected = AssetBar.selected;
            // The count drops by one at about 1 + 0.35 = 1.35 s, before the 2 s check.
            otee.otherObj.GetComponent<VineGenerator>().RemoveVine(1.0f);
            CheckVinesResult(2f);
            Invoke("RestoreSelected", .04f);

            wateringCan.transform.position = otee.otherObj.GetComponent<VineGenerator>().wateringCanPos.transform.position;
            wateringCan.transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(true);
            wateringCan.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
            wateringCan.SetActive(true);
            wateringCan.GetComponent<Animator>().Play("Kantica");
            otee.otherObj = null;
        }
        else
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
    }

    /// <summary>
    /// Schedules the delayed check first, then counts the plants that are not yet in place. This
    /// count runs before the just-started animation updates goodPlace, so it reflects the state
    /// before this move. Example: three plants with one still wrong gives 1, which turns the hint
    /// button off.
    /// </summary>
    public void CheckVinesResult(float delay)
    {
        Debug.Log("Check started");
        Invoke("CheckVinesResultDelay", delay);

        int greska = 0;

        foreach(VineGenerator vg in vineObjs)
        {
            if (!vg.goodPlace)
                greska++;
        }

        if (greska == 1)
        {
            Debug.Log("TEST = 1");
            HintWithAssets.instance.SetHintBtnInteractive(false);
        }
    }

    public void CheckVinesResultDelay()
    {
        Debug.Log("Check delay");

        // Disabling every vine collider happens even when the puzzle is unfinished. VineGenerator
        // re-enables them at about 1.71 + 0.75 = 2.46 s after a grow, or 1.35 + 1.3 = 2.65 s after
        // a removal, so this 2 s disable does not stick.
        foreach (VineGenerator vg in vineObjs)
        {
            vg.GetComponent<BoxCollider>().enabled = false;
        }

        foreach (VineGenerator vg in vineObjs)
        {
            // The first plant out of place ends the check and gives the hint button back.
            if (vg.goodPlace == false)
            {
                Debug.Log(vg.name + " is in wrong place");
                HintWithAssets.instance.SetHintBtnInteractive(true);
                return;
            }
        }

        Debug.Log("Finish level");

        // Finish: no more grow or remove, hint steps 2 and 3 done, cans hidden, papir's collider
        // and all vine colliders removed, and asset2 shown in place of asset1 at sibling index 0.
        remove = false;
        grow = false;
        HintWithAssets.instance.SetStepsDone(2);
        HintWithAssets.instance.SetStepsDone(3);
        can1.SetActive(false);
        can2.SetActive(false);
        Destroy(papir);
        DeleteAllColliders();
        asset1.SetActive(false);
        asset2.SetActive(true);
        asset2.transform.SetSiblingIndex(0);
        // The bar selection and the saved selection can be different objects after RestoreSelected restores
        // one, so both are deactivated.
        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }
        if (selected != null)
        {
            selected.GetComponent<AssetBarItem>().Deactivate();
        }
        // The coroutine runs on over the next 2.34 s while the rest of this method returns at
        // once.
        StartCoroutine(GrowFlowerWithKey());
        HintWithAssets.instance.SetHintBtnInteractive(true);
        Debug.Log("Check finished");
    }

    /// <summary>
    /// Timeline: the component's own BoxCollider is destroyed, selections are cleared after 0.04 s,
    /// at 1.34 s vineObjs[0]'s finalFlower appears and plays "Grow" with the achievement sound, and
    /// at 2.34 s the mini game closes and step 8 is marked. Only vineObjs[0]'s flower is used.
    /// </summary>
    public IEnumerator GrowFlowerWithKey()
    {
        Destroy(GetComponent<BoxCollider>());
        yield return new WaitForSeconds(.04f);

        selected = null;
        AssetBar.selected = null;
        yield return new WaitForSeconds(1.3f);
        vineObjs[0].GetComponent<VineGenerator>().finalFlower.gameObject.SetActive(true);
        vineObjs[0].GetComponent<VineGenerator>().finalFlower.GetComponent<Animator>().Play("Grow");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        yield return new WaitForSeconds(1f);
        bc.CloseOpenedMiniGame();
        HintWithAssets.instance.SetStepDone(8);
    }

    /// <summary>
    /// After 0.02 s asset2 moves to sibling index 0, the first position among its siblings.
    /// </summary>
    public void SetKeyLastSibling()
    {
        Invoke("SetKeyLastSiblingDelay", 0.02f);
    }

    private void SetKeyLastSiblingDelay()
    {
        asset2.transform.SetSiblingIndex(0);
    }

    public void SetGrowBool(bool b)
    {
        grow = b;
    }

    public void SetRemoveBool(bool b)
    {
        remove = b;
    }

    /// <summary>
    /// A tap picks its action from the selected bar item's name: "14.AB-kanticaUp" grows and
    /// "14.AB-kanticaDown" removes, with the same checks as Grow and Remove. Any other or no
    /// selection only logs. The ERROR sound plays only in the remove branch.
    /// </summary>
    public void ClickOnPlant(VineGenerator otee)
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "14.AB-kanticaUp")
        {
            if (grow && otee.GetComponent<VineGenerator>().vineCount != 6 && bc.opened.name.Contains("(Clone)"))
            {
                if (HintWithAssets.instance.playHint && (otee.GetComponent<VineGenerator>().vineCount > otee.GetComponent<VineGenerator>().rightPlace))
                {
                    Debug.Log("Wrong Can");
                    TurnOffSelected();
                    AssetBar.selected = null;
                    selected = null;
                    return;
                }

                background.enabled = false;
                Debug.Log("Kantica Up");
                selected = AssetBar.selected;
                otee.AddVines(1f);
                CheckVinesResult(2f);
                Invoke("RestoreSelected", .04f);

                wateringCan.transform.position = otee.GetComponent<VineGenerator>().wateringCanPos.transform.position;
                wateringCan.transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(false);
                wateringCan.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                wateringCan.SetActive(true);
                wateringCan.GetComponent<Animator>().Play("Kantica");
            }
        }
        else if (AssetBar.selected != null && AssetBar.selected.name == "14.AB-kanticaDown")
        {
            if (remove && otee.GetComponent<VineGenerator>().vineCount != 0 && bc.opened.name.Contains("(Clone)"))
            {
                if (HintWithAssets.instance.playHint && (otee.GetComponent<VineGenerator>().vineCount < otee.GetComponent<VineGenerator>().rightPlace))
                {
                    Debug.Log("Wrong Can");
                    TurnOffSelected();
                    AssetBar.selected = null;
                    selected = null;
                    return;
                }

                background.enabled = false;
                selected = AssetBar.selected;
                otee.RemoveVine(1.0f);
                CheckVinesResult(2f);
                Invoke("RestoreSelected", .04f);

                wateringCan.transform.position = otee.GetComponent<VineGenerator>().wateringCanPos.transform.position;
                wateringCan.transform.GetChild(0).transform.GetChild(2).gameObject.SetActive(true);
                wateringCan.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(false);
                wateringCan.SetActive(true);
                wateringCan.GetComponent<Animator>().Play("Kantica");
            }
            else
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
            }
        }
        else
        {
            Debug.Log("Nothing Selected");
        }

    }
    /// <summary>
    /// Skips null entries and plants whose BoxCollider is gone, and always turns the background on,
    /// even after DeleteAllColliders turned it off.
    /// </summary>
    public void TurnOnColldiers()
    {
        foreach (VineGenerator can in vineObjs)
        {
            if(can != null && can.GetComponent<BoxCollider>() != null)
            can.GetComponent<BoxCollider>().enabled = true;
        }
        background.enabled = true;
    }

    /// <summary>
    /// b chooses the background state: true leaves the background clickable while the vines are
    /// not.
    /// </summary>
    public void TurnOffColliders(bool b)
    {
        foreach (VineGenerator can in vineObjs)
        {
            if (can != null && can.GetComponent<BoxCollider>() != null)
                can.GetComponent<BoxCollider>().enabled = false;
        }
        if (b)
            background.enabled = true;
        else
            background.enabled = false;
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so GetComponent&lt;BoxCollider&gt;() checks
    /// later in the same frame still find the collider.
    /// </summary>
    public void DeleteAllColliders()
    {
        foreach(VineGenerator vg in vineObjs)
        {
            GameObject g = vg.gameObject;
            Destroy(g.GetComponent<ObjectClickEvents>());
            Destroy(g.GetComponent<BoxCollider>());
        }
        background.enabled = false;
    }

    /// <summary>
    /// Outside a hint everything turns off now and back on after delay; during a hint only the
    /// delayed enable happens.
    /// </summary>
    public void ZoomPlantsTurnOnColliders(float delay)
    {
        if (!HintWithAssets.instance.playHint)
        {
            TurnOffColliders(false);
        }
        Invoke("TurnOnColldiers", delay);
    }

    public void TurnOffCollidersHint()
    {
        foreach (VineGenerator can in vineObjs)
        {
            if (can != null && can.GetComponent<BoxCollider>() != null)
                can.GetComponent<BoxCollider>().enabled = false;
        }
    }

    /// <summary>
    /// The two deferred variants differ: TurnOffCollidersHintD turns vine colliders off only during
    /// a hint, when the background's opened object exists and its name lacks "Clone", while
    /// TurnOffCollidersHintDNew always turns them off.
    /// </summary>
    public void TurnOffCollidersHintDelay()
    {
        Invoke("TurnOffCollidersHintD", 0.02f);
    }
    public void TurnOffCollidersHintDelayNew()
    {
        Invoke("TurnOffCollidersHintDNew", 0.02f);
    }

    private void TurnOffCollidersHintDNew()
    {
        foreach (VineGenerator can in vineObjs)
        {
            if (can != null && can.GetComponent<BoxCollider>() != null)
                can.GetComponent<BoxCollider>().enabled = false;
        }
    }

    private void TurnOffCollidersHintD()
    {
        if (HintWithAssets.instance.playHint && background.GetComponent<BackgroundController>().opened != null && !background.GetComponent<BackgroundController>().opened.name.Contains("Clone"))
        {
            foreach (VineGenerator can in vineObjs)
            {
                if (can != null && can.GetComponent<BoxCollider>() != null)
                    can.GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Each generator reports its hint steps once through CheckStepDonOnce, then step 7 is marked.
    /// </summary>
    public void SetVineStepsDone()
    {
        Destroy(papir);
        foreach (VineGenerator vg in vineObjs)
            vg.CheckStepDonOnce();
        HintWithAssets.instance.SetStepDone(7);
    }
}
