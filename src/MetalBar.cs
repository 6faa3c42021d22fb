/*
 * Runs a two-sided step through a SpineHelper animation. Each side can be triggered by a click
 * with a specific AssetBar tool selected, or by a drag with no tool check. Every action destroys
 * that side's marker object, marks a hint step as done, picks an animation based on whether the
 * other side is already done, and locks input until StopAnim freezes the animation. Two sets of
 * handlers share the left and right flags: the "13.8.AB-kljuc" set finishes through CheckFinish
 * with asset 0, the "13.8.AB-pajser" set through CheckFinishDaske with asset 2. Once both flags
 * are set, the counter rises, the tool leaves the bar and this object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MetalBar : MonoBehaviour {
    public Counter co;
    public SpineHelper sh;
    public GameObject pointerDrag;
    public GameObject leftObj, rightObj;
    /// <summary>
    /// Flags for each side already done; finishing requires both of them.
    /// </summary>
    public bool left, right;
    /// <summary>
    /// Set when an action starts and cleared by StopAnim, so a second action waits until the
    /// current animation is frozen.
    /// </summary>
    private bool blockClick;

    /// <summary>
    /// Acts only with the "13.8.AB-kljuc" tool selected. Plays "animation2" if the right side is
    /// done, otherwise "animation".
    /// </summary>
    public void LeftClick() {
        if (AssetBar.selected != null && AssetBar.selected.name == "13.8.AB-kljuc" && !blockClick) {
            blockClick = true;
            
            left = true;
            // After 3.5 s, StopAnim sets the time scale to 0 and unlocks input.
            Invoke("StopAnim", 3.5f);
            HintWithAssets.instance.SetStepDone(7);
            pointerDrag.SetActive(false);
            Destroy(leftObj);
            if (right) {
                sh.SetAnimationState("animation2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinish();
        }
    }

    private void StopAnim() {
        sh.SetTimeScale(0);
        blockClick = false;
    }

    /// <summary>
    /// Same as LeftClick, but without checking which tool is selected.
    /// </summary>
    public void LeftDrag() {
        if (!blockClick) {
            blockClick = true;

            left = true;
            Invoke("StopAnim", 3.5f);
            HintWithAssets.instance.SetStepDone(7);
            pointerDrag.SetActive(false);
            Destroy(leftObj);
            if (right) {
                sh.SetAnimationState("animation2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
			CheckFinish();
        }
    }

    /// <summary>
    /// Acts only with the "13.8.AB-kljuc" tool selected. Plays "animation 1" while the left side is
    /// not done, otherwise "animation1.2", and marks hint step 8.
    /// </summary>
    public void RightClick() {
        if (AssetBar.selected != null && AssetBar.selected.name == "13.8.AB-kljuc" && !blockClick) {
            blockClick = true;

            right = true;
            Invoke("StopAnim", 3.5f);
            HintWithAssets.instance.SetStepDone(8);
            pointerDrag.SetActive(false);
            Destroy(rightObj);
            if (!left) {
                sh.SetAnimationState("animation 1");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation1.2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinish();
        }
    }

    public void RightDrag() {
        if (!blockClick) {
            blockClick = true;

            right = true;
            Invoke("StopAnim", 3.5f);
            HintWithAssets.instance.SetStepDone(8);
            pointerDrag.SetActive(false);
            Destroy(rightObj);
            if (!left) {
                sh.SetAnimationState("animation 1");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation1.2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinish();
        }
    }

    /// <summary>
    /// Plays the sound now and again at 1 s and 2 s, three times in all, before checking whether
    /// both sides are done.
    /// </summary>
    void CheckFinish() {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSRAFLJIVANJE_SRAFOVA);
        Invoke("SrafCombo", 1f);
        Invoke("SrafCombo", 2f);
        
        if (left && right) {
			int c = co.counter;
            co.IncriseCounter();
            sh.FadeOutDelay(3.4f);
			// Removes the entry at index 0 of the asset bar.
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[0].gameObject);
            gameObject.SetActive(false);
            Debug.Log("Finish");
        } else {
            // If a side is still open, DelaySelect runs 0.02 s later to give the tool back.
            Invoke("DelaySelect", 0.02f);
        }
    }

    /// <summary>
    /// Reselects the first child of asset 0, but only if nothing else is selected, and shows its
    /// second child in white at alpha 153 of 255.
    /// </summary>
    void DelaySelect() {
        if (AssetBar.selected == null) {
            AssetBar.selected = AssetBar.instance.assets[0].transform.GetChild(0).gameObject;
            AssetBar.instance.assets[0].transform.GetChild(1).gameObject.SetActive(true);
            AssetBar.instance.assets[0].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 153);
        }
    }

    void SrafCombo() {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSRAFLJIVANJE_SRAFOVA);
    }
    
    void DelayDaska() {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SKIDANJE_DASKE_PAJSEROM);
    }
    
    /// <summary>
    /// Counterpart of CheckFinish for the "13.8.AB-pajser" handlers: it plays one sound after 0.58
    /// s, fades out after 5.5 s and works on asset 2.
    /// </summary>
    void CheckFinishDaske() {
        Invoke("DelayDaska", 0.58f);
        if (left && right) {
			int c = co.counter;
            co.IncriseCounter();
            sh.FadeOutDelay(5.5f);
			AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[2].gameObject);
            gameObject.SetActive(false);
            Debug.Log("Finish");
        } else {
            Invoke("DelaySelectDaska", 0.02f);
        }
    }

    void DelaySelectDaska() {
        if (AssetBar.selected == null) {
            AssetBar.selected = AssetBar.instance.assets[2].transform.GetChild(0).gameObject;
            AssetBar.instance.assets[2].transform.GetChild(1).gameObject.SetActive(true);
            AssetBar.instance.assets[2].transform.GetChild(1).gameObject.GetComponent<Image>().color = new Color32(255, 255, 255, 153);
        }
    }

    /// <summary>
    /// Logs the selected name. Acts only with "13.8.AB-pajser" selected: it marks the left side,
    /// hint step 4, and plays "animation4" if the right side is done, otherwise "animation1".
    /// </summary>
    public void ClickUp() {
        if (AssetBar.selected != null)
            Debug.Log(AssetBar.selected.name);
        
        if (AssetBar.selected != null && AssetBar.selected.name == "13.8.AB-pajser" && !blockClick) {
            left = true;
            blockClick = true;
            Invoke("StopAnim", 5.5f);
            HintWithAssets.instance.SetStepDone(4);
            pointerDrag.SetActive(false);
            Destroy(leftObj);
            if (right) {
                sh.SetAnimationState("animation4");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation1");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinishDaske();
        }
    }

    /// <summary>
    /// Same as ClickUp, but without checking which tool is selected.
    /// </summary>
    public void DragUp() {
        if (!blockClick) {
            left = true;
            blockClick = true;
            Invoke("StopAnim", 5.5f);
            HintWithAssets.instance.SetStepDone(4);
            pointerDrag.SetActive(false);
            Destroy(leftObj);
            if (right) {
                sh.SetAnimationState("animation4");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation1");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinishDaske();
        }
    }

    /// <summary>
    /// Marks the right side and hint step 5, and plays "animation3" if the left side is done,
    /// otherwise "animation2".
    /// </summary>
    public void ClickDown() {
        if (AssetBar.selected != null && AssetBar.selected.name == "13.8.AB-pajser" && !blockClick) {
            right = true;
            blockClick = true;
            Invoke("StopAnim", 5.5f);
            HintWithAssets.instance.SetStepDone(5);
            pointerDrag.SetActive(false);
            Destroy(rightObj);
            if (left) {
                sh.SetAnimationState("animation3");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinishDaske();
        }
    }

    public void DragDown() {
        if (!blockClick) {
            right = true;
            blockClick = true;
            Invoke("StopAnim", 5.5f);
            HintWithAssets.instance.SetStepDone(5);
            pointerDrag.SetActive(false);
            Destroy(rightObj);
            if (left) {
                sh.SetAnimationState("animation3");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            } else {
                sh.SetAnimationState("animation2");
                sh.StartFromFrame(0);
                sh.SetTimeScale(1);
            }
            CheckFinishDaske();
        }
    }
}
