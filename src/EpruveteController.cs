/*
 * Runs a color-mixing puzzle on the objects in epruvete. The selected AssetBar asset is applied to
 * a clicked entry, and currentColor is updated by fixed mixing rules and compared with
 * finalColors. A matching entry is locked and starts a rotation. EpruvetaClick passes the entry's
 * color string to ColorEpruveta, which either mixes in a color or, for the "16.1.AB-Spric" asset,
 * empties the entry and plays the spricMain animation. After each change, Check and CheckIfWrong
 * update HintWithAssets steps and toggle persistent listeners on centrifuga, and once every entry
 * matches the assets are removed and finish is set. currentColor, finalColors and epruvete are
 * indexed in parallel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Each epruvete object's children are used by fixed index: child 6 is the fill sprite tinted by
/// the mix, and children 0 to 5 are shown when the entry reaches green, purple, orange, blue,
/// yellow or red respectively.
/// </summary>
public class EpruveteController : MonoBehaviour {
    public Color red;
    public Color green;
    public Color blue;
    public Color purple;
    public Color orange;
    public Color yellow;
    /// <summary>
    /// Color string per entry: "" means empty, otherwise red, yellow, blue, orange, green or
    /// purple; any other value reaches ColorEpruveta as "spric".
    /// </summary>
    public string[] currentColor;
    /// <summary>
    /// Target color per entry, same index as currentColor; an entry is locked once its current
    /// color equals this.
    /// </summary>
    public string[] finalColors;
    public GameObject[] epruvete;
    /// <summary>
    /// Rotation targets; Rotate draws an index with Random.Range(0, 10), so at least ten entries
    /// are needed.
    /// </summary>
    public Transform[] positions;
    /// <summary>
    /// Per-entry positions that spricMain is moved to when the "16.1.AB-Spric" asset is applied to
    /// that entry.
    /// </summary>
    public GameObject[] spricPos;
    public GameObject crvenoDugme;
    public GameObject zelenoDugme;
    public AssetBar ab;
    public ZoomAnimation za;
    public BoxCollider spric;
    public HintWithAssets hwa;
    public GameObject centrifuga;
    public GameObject PointerPokret;
    public GameObject sifra;
    public GameObject spricMain;
    public GameObject objToRotate;
    /// <summary>
    /// tookSpric keeps CheckIfWrong from undoing step 3 or turning listener 6 off; spricHint marks
    /// that GetFirstWrong pointed at a wrong entry; spricHintDone switches off the hint updates in
    /// SetStepsDone, CheckIfWrong and TookSpric.
    /// </summary>
    bool tookSpric, spricHint, spricHintDone;
    /// <summary>
    /// Lets ResetAllWrong do its reset only on its first call.
    /// </summary>
    bool once;
    bool rotate;
    /// <summary>
    /// Index into positions of the current rotation target, written by Rotate and read every frame
    /// by Update.
    /// </summary>
    int random;
    /// <summary>
    /// Set by Check when all entries match; Update reads it when the rotation stops.
    /// </summary>
    bool finish;
    /// <summary>
    /// Index in AssetBar.instance.assets of the last applied asset, used by DelaySelect to reselect
    /// it.
    /// </summary>
    int assetID;
    /// <summary>
    /// Set on completion so a pending DelaySelect no longer reselects an asset.
    /// </summary>
    bool stopAll;
    /// <summary>
    /// Makes CheckIfWrong reopen step 5 and enable onClose listener 6 only the first time it finds
    /// a wrong entry.
    /// </summary>
    bool onceSpric;

    /// <summary>
    /// Marks hint steps 3, 4 and 5 done, unless SetSpricHintDone has already run.
    /// </summary>
    public void SetStepsDone() {
        if (!spricHintDone) {
            hwa.SetStepDone(3);
            hwa.SetStepDone(4);
            hwa.SetStepDone(5);

        }


    }

    /// <summary>
    /// While rotate is set, turns toward positions[random] at up to 350 degrees per second; a 175
    /// degree gap closes in about half a second.
    /// </summary>
    private void Update() {
        if (rotate) {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, positions[random].rotation, 350 * Time.deltaTime);
            objToRotate.transform.rotation = Quaternion.RotateTowards(transform.rotation, positions[random].rotation, 350 * Time.deltaTime);
            // Unity's Quaternion == tests for near equality, so this becomes true once
            // RotateTowards has closed the gap.
            if (transform.rotation == positions[random].rotation) {
                rotate = false;
                // Rotate runs before Check in the same click, so the last matching entry's turn is
                // still running when finish is set; the achievement sound and
                // DeactivateListenerOnClose(8) on the first mini game happen when that turn ends.
                if (finish) {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
                    BackgroundController.instance.miniGames[0].GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(8);
                }
            }
        }
    }
    /// <summary>
    /// Passes the entry's current color on unchanged for the seven known values, "" included; any
    /// other value, null included, goes to the default case as "spric".
    /// </summary>
    public void EpruvetaClick(int index) {
        switch (currentColor[index]) {
            case "red":
                ColorEpruveta(index, "red");
                break;
            case "yellow":
                ColorEpruveta(index, "yellow");
                break;
            case "blue":
                ColorEpruveta(index, "blue");
                break;
            case "":
                ColorEpruveta(index, "");
                break;
            case "green":
                ColorEpruveta(index, "green");
                break;
              case "orange":
                ColorEpruveta(index, "orange");
                break;
              case "purple":
                ColorEpruveta(index, "purple");
                break;
            default:
                ColorEpruveta(index, "spric");
                break;

        }
    }
    /// <summary>
    /// Ends the hint sequence by marking steps 3 and 4 done and turning off onClick listener 7 and
    /// onClose listener 6 on centrifuga. spricHintDone then stops later hint bookkeeping in this
    /// class.
    /// </summary>
    public void SetSpricHintDone() {
        hwa.SetStepDone(3);
        hwa.SetStepDone(4);
        centrifuga.GetComponent<ObjectClickEvents>().onClick.SetPersistentListenerState(7, UnityEventCallState.Off);
        centrifuga.GetComponent<MiniGameContrloller>().onClose.SetPersistentListenerState(6, UnityEventCallState.Off);
        spricHintDone = true;
    }
    /// <summary>
    /// If the first pick is the index of the current rotation, draws again until a different index
    /// comes up, so a matched entry never yields a zero-length turn.
    /// </summary>
    private void Rotate() {
        random = Random.Range(0, 10);
        if (transform.rotation == positions[random].rotation) {
            int temp = random;
            while (random == temp) {
                random = Random.Range(0, 10);

            }
        }
        rotate = true;
    }
    /// <summary>
    /// Applies the selected asset to entry index, whose current color is s. Each bottle asset mixes
    /// with s by a fixed table. The "16.1.AB-Spric" asset empties the entry. An unrecognized asset
    /// falls through to the shared steps at the end with no color change.
    /// </summary>
    private void ColorEpruveta(int index, string s) {
        // With nothing selected, a click changes nothing.
        if (AssetBar.selected != null) {
            switch (AssetBar.selected.name) {
                // Turns red into orange, blue into green and empty into yellow; any other s takes
                // the final else and returns before CheckHint and Check.
                case "16.1.AB-flasa-zuta":
                    assetID = 0;
                    // Schedules DelaySelect shortly after, so this asset is selected again if the
                    // selection was cleared in between, allowing repeated clicks.
                    Invoke("DelaySelect", 0.02f);
                    if (s == "red") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "orange";
                        // The fill sprite is shown and tinted to the new mix.
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = orange;
                        // When the mix equals the target, the marker child is shown, a rotation
                        // starts and the BoxCollider is destroyed so the entry takes no more
                        // clicks.
                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(2).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "blue") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "green";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = green;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(0).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "yellow";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = yellow;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(4).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    }
                    else
                        return;
                    break;
                // Uses assetID 1: yellow becomes orange, blue becomes purple and empty becomes
                // red; other values return unchanged.
                case "16.1.AB-flasa-crvena":
                    assetID = 1;
                    Invoke("DelaySelect", 0.02f);
                    if (s == "yellow") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "orange";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = orange;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(2).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "blue") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "purple";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = purple;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(1).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "red";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = red;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(5).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    }
                    else
                        return;
                    break;
                // Uses assetID 2: red becomes purple, yellow becomes green and empty becomes blue;
                // other values return unchanged.
                case "16.1.AB-flasa-plava":
                    assetID = 2;
                    Invoke("DelaySelect", 0.02f);
                    if (s == "red") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "purple";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = purple;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(1).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "yellow") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "green";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = green;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(0).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    } else if (s == "") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.LIQUIDS);
                        currentColor[index] = "blue";
                        epruvete[index].transform.GetChild(6).gameObject.SetActive(true);
                        epruvete[index].transform.GetChild(6).GetComponent<SpriteRenderer>().color = blue;

                        if (currentColor[index] == finalColors[index]) {
                            epruvete[index].transform.GetChild(3).gameObject.SetActive(true);
                            Rotate();
                            Destroy(epruvete[index].GetComponent<BoxCollider>());
                        }
                    }
                    else
                        return;
                    break;
                // Empties the entry whatever it held: resets currentColor, calls
                // EpruvetaHelper.Undo and hides the fill sprite, then plays spricMain tinted by
                // the removed color if there was one.
                case "16.1.AB-Spric":
                    currentColor[index] = "";
                    assetID = 3;
                    Invoke("DelaySelect", 0.02f);
                    Debug.Log("SPRIC!");
                    // Stops a pending Deactivate so it cannot hide the animation about to start;
                    // this stops every other coroutine on this component too.
                    StopAllCoroutines();
                    spricMain.SetActive(false);
                    spricMain.transform.position = spricPos[index].transform.position;
                    epruvete[index].GetComponent<EpruvetaHelper>().Undo();
                    epruvete[index].transform.GetChild(6).gameObject.SetActive(false);
                    Debug.Log(epruvete[index].transform.GetChild(6).gameObject.name);
                    // Children 2 to 7 of spricMain show red, blue, yellow, orange, green and
                    // purple; all are hidden first so only the removed color shows, and "spric"
                    // matches none of them.
                    if (s != "") {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COLOR_PICK);
                        spricMain.transform.GetChild(2).gameObject.SetActive(false);
                        spricMain.transform.GetChild(3).gameObject.SetActive(false);
                        spricMain.transform.GetChild(4).gameObject.SetActive(false);
                        spricMain.transform.GetChild(5).gameObject.SetActive(false);
                        spricMain.transform.GetChild(6).gameObject.SetActive(false);
                        spricMain.transform.GetChild(7).gameObject.SetActive(false);
                        switch (s) {
                            case "red":
                                spricMain.transform.GetChild(2).gameObject.SetActive(true);
                                break;
                            case "blue":
                                spricMain.transform.GetChild(3).gameObject.SetActive(true);
                                break;
                            case "yellow":
                                spricMain.transform.GetChild(4).gameObject.SetActive(true);
                                break;
                            case "orange":
                                spricMain.transform.GetChild(5).gameObject.SetActive(true);
                                break;
                            case "purple":
                                spricMain.transform.GetChild(7).gameObject.SetActive(true);
                                break;
                            case "green":
                                spricMain.transform.GetChild(6).gameObject.SetActive(true);
                                break;

                        }

                        spricMain.SetActive(true);
                        // Restarts SpricAnim from time 0; Deactivate hides spricMain one second
                        // later.
                        spricMain.GetComponent<Animator>().Play("SpricAnim", -1, 0);
                        StartCoroutine(Deactivate(spricMain.gameObject));
                    }
                    // When GetFirstWrong has set spricHint, this use advances the hint and hides
                    // the pointer, once.
                    if (!spricHintDone && spricHint) {
                        hwa.SetNextStepDone();
                        PointerPokret.SetActive(false);
                        spricHint = false;
                    }
                    Debug.Log("SPRIC!");
                    HintWithAssets.instance.SetStepDone(4);
                    centrifuga.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(6);
                    CheckIfWrong();
                    // Returns after CheckIfWrong, so CheckHint, the pointer reset, the fade call
                    // and Check below are skipped for this asset.
                    return;
                default:
                    break;
            }

            // Reached after a successful bottle mix or an unrecognized asset.
            epruvete[index].GetComponent<EpruvetaHelper>().CheckHint();

            PointerPokret.SetActive(false);
            za.GetNewSpritesForFadeOut();
            Check();
        }
    }
    /// <summary>
    /// Reselects assets[assetID] and shows its highlight child at alpha 153 of 255, only while
    /// nothing is selected, the puzzle is unfinished and no hint is playing.
    /// </summary>
    void DelaySelect() {
        if (AssetBar.selected == null && !stopAll && !HintWithAssets.instance.playHint) {
            AssetBar.selected = AssetBar.instance.assets[assetID].transform.GetChild(0).gameObject;
            AssetBar.instance.assets[assetID].transform.GetChild(1).gameObject.SetActive(true);
            AssetBar.instance.assets[assetID].transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 153);
        }
    }
    /// <summary>
    /// Hides the highlight child of the four assets and clears the selection; asset 3 is guarded
    /// because it may have a single child.
    /// </summary>
    void ClearAll() {
        AssetBar.instance.assets[0].transform.GetChild(1).gameObject.SetActive(false);
        AssetBar.instance.assets[0].transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);

        AssetBar.instance.assets[1].transform.GetChild(1).gameObject.SetActive(false);
        AssetBar.instance.assets[1].transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);

        AssetBar.instance.assets[2].transform.GetChild(1).gameObject.SetActive(false);
        AssetBar.instance.assets[2].transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);

        if (AssetBar.instance.assets[3].transform.childCount > 1) {
            AssetBar.instance.assets[3].transform.GetChild(1).gameObject.SetActive(false);
            AssetBar.instance.assets[3].transform.GetChild(1).gameObject.GetComponent<UnityEngine.UI.Image>().color = new Color32(255, 255, 255, 0);
        }

        AssetBar.selected = null;
    }
    /// <summary>
    /// Hides obj after one second, unless StopAllCoroutines cancels it first.
    /// </summary>
    IEnumerator Deactivate(GameObject obj) {
        yield return new WaitForSeconds(1);

        obj.SetActive(false);
    }
    public void SetSpricHintTrue() {
        spricHint = true;

    }
    /// <summary>
    /// Runs CheckIfWrong, then returns at the first entry that differs from its target. With an
    /// empty array the loop passes at once and completion runs. On completion it destroys the spric
    /// collider, removes the four assets, clears highlights and swaps the two buttons. It also
    /// shows sifra, turns off onClose listeners 6 and 7, and marks steps 6 and 7 done if they are
    /// not.
    /// </summary>
    void Check() {
        CheckIfWrong();
        for (int i = 0; i < currentColor.Length; i++) {
            if (currentColor[i] != finalColors[i])
                return;
        }
        Debug.Log("Finished");
        finish = true;
        Destroy(spric);
        ab.RemoveFromAssets(ab.assets[0]);
        ab.RemoveFromAssets(ab.assets[1]);
        ab.RemoveFromAssets(ab.assets[2]);
        ab.RemoveFromAssets(ab.assets[3]);
        ClearAll();
        // The DelaySelect invoked earlier in this same click is still pending, and this flag keeps
        // it from reselecting a removed asset.
        stopAll = true;
        crvenoDugme.SetActive(false);
        zelenoDugme.SetActive(true);
        sifra.SetActive(true);
        centrifuga.GetComponent<MiniGameContrloller>().onClose.SetPersistentListenerState(6, UnityEventCallState.Off);
        centrifuga.GetComponent<MiniGameContrloller>().onClose.SetPersistentListenerState(7, UnityEventCallState.Off);
        za.GetNewSpritesForFadeOut();
        if (!HintWithAssets.instance.stepsDone[6]) {
            HintWithAssets.instance.SetStepDone(6);

        }
        if (!HintWithAssets.instance.stepsDone[7]) {
            HintWithAssets.instance.SetStepDone(7);
        }
    }
    /// <summary>
    /// Fires the onClick of the object that entered the trigger, then clears otherObj on the event.
    /// </summary>
    public void Release(OnTriggerEnterEvent otee) {
        otee.otherObj.GetComponent<ObjectClickEvents>().onClick.Invoke();
        otee.otherObj = null;

    }
    /// <summary>
    /// An entry counts as wrong when it is not empty, differs from its target, and is not a primary
    /// that belongs to the target. Blue may lead to purple or green, red to purple or orange, and
    /// yellow to orange or green. For example red with target green is wrong, while red with target
    /// orange is not.
    /// </summary>
    public void CheckIfWrong() {
        if (!spricHintDone) {
            for (int i = 0; i < currentColor.Length; i++) {
                if (currentColor[i] != finalColors[i] && !((currentColor[i] == "blue" && finalColors[i] == "purple") || (currentColor[i] == "blue" && finalColors[i] == "green") ||
                    (currentColor[i] == "red" && finalColors[i] == "purple") || (currentColor[i] == "red" && finalColors[i] == "orange") || (currentColor[i] == "yellow" && finalColors[i] == "orange") ||
                     (currentColor[i] == "yellow" && finalColors[i] == "green")) && currentColor[i] != "") {
                    Debug.Log(currentColor[i]);
                    // The first wrong entry reopens step 3 unless the spric was taken, and marks
                    // step 4 done. The first time only, it also reopens step 5 and enables onClose
                    // listener 6. onClick listener 7 is enabled so centrifuga can point at the
                    // fix.
                    if (!tookSpric)
                        hwa.SetStepNotDone(3);
                    hwa.SetStepDone(4);
                    if (!onceSpric) {
                        hwa.SetStepNotDone(5);
                        centrifuga.GetComponent<MiniGameContrloller>().onClose.SetPersistentListenerState(6, UnityEventCallState.RuntimeOnly);
                        onceSpric = true;
                    }
                    centrifuga.GetComponent<ObjectClickEvents>().onClick.SetPersistentListenerState(7, UnityEventCallState.RuntimeOnly);

                    return;
                }
            }
            // No entry is wrong: steps 4 and 5 are marked done and onClick listener 7 is turned
            // off; step 3 and listener 6 are only touched if the spric was not taken.
            if (!tookSpric) {
                hwa.SetStepDone(3);
                centrifuga.GetComponent<MiniGameContrloller>().onClose.SetPersistentListenerState(6, UnityEventCallState.Off);
            }
            hwa.SetStepDone(4);
            hwa.SetStepDone(5);
            centrifuga.GetComponent<ObjectClickEvents>().onClick.SetPersistentListenerState(7, UnityEventCallState.Off);
        }


    }
    /// <summary>
    /// Records that the spric was taken so CheckIfWrong keeps step 3 done; while a hint is playing,
    /// step 4 is reopened.
    /// </summary>
    public void TookSpric() {
        if (!spricHintDone) {
            tookSpric = true;
            if (HintWithAssets.instance.playHint)
                hwa.SetStepNotDone(4);
            if (!hwa.stepsDone[3])
                hwa.SetStepDone(3);
        }

    }
    /// <summary>
    /// Sets the hint delay to 0 on every call. Only on the first call, each wrong entry (same test
    /// as CheckIfWrong) is emptied, its fill hidden, and its EpruvetaHelper steps step1 and step2
    /// reopened, where 0 means no step. The selection is cleared afterwards.
    /// </summary>
    public void ResetAllWrong() {
        HintWithAssets.instance.SetDelay(0);
        if (!once) {
            for (int i = 0; i < currentColor.Length; i++) {
                if (currentColor[i] != finalColors[i] && !((currentColor[i] == "blue" && finalColors[i] == "purple") || (currentColor[i] == "blue" && finalColors[i] == "green") ||
                    (currentColor[i] == "red" && finalColors[i] == "purple") || (currentColor[i] == "red" && finalColors[i] == "orange") || (currentColor[i] == "yellow" && finalColors[i] == "orange") ||
                     (currentColor[i] == "yellow" && finalColors[i] == "green")) && currentColor[i] != "") {
                    currentColor[i] = "";
                    epruvete[i].transform.GetChild(6).gameObject.SetActive(false);
                    if (epruvete[i].GetComponent<EpruvetaHelper>().step1 != 0)
                        HintWithAssets.instance.SetStepNotDone(epruvete[i].GetComponent<EpruvetaHelper>().step1);
                    if (epruvete[i].GetComponent<EpruvetaHelper>().step2 != 0)
                        HintWithAssets.instance.SetStepNotDone(epruvete[i].GetComponent<EpruvetaHelper>().step2);

                }
            }
            if (AssetBar.selected != null)
                AssetBar.selected = null;
            once = true;
        }

    }
    /// <summary>
    /// Sets spricHint, then points pa at the first wrong entry and returns; if no entry is wrong,
    /// the hint ends through SetSpricHintDone.
    /// </summary>
    public void GetFirstWrong(PointerAnim pa) {
        SetSpricHintTrue();
        for (int i = 0; i < currentColor.Length; i++) {
            if (currentColor[i] != finalColors[i] && !((currentColor[i] == "blue" && finalColors[i] == "purple") || (currentColor[i] == "blue" && finalColors[i] == "green") ||
                    (currentColor[i] == "red" && finalColors[i] == "purple") || (currentColor[i] == "red" && finalColors[i] == "orange") || (currentColor[i] == "yellow" && finalColors[i] == "orange") ||
                     (currentColor[i] == "yellow" && finalColors[i] == "green")) && currentColor[i] != "") {
                pa.SetDestinationTransform(epruvete[i].transform);
                // Matched entries have lost their collider, but they never pass the wrong test, so
                // the collider enabled here always exists.
                epruvete[i].GetComponent<BoxCollider>().enabled = true;
                Debug.Log(currentColor[i]);
                return;
            }
        }

        SetSpricHintDone();

    }
}
