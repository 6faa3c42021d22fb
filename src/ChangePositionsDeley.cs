/*
 * Moves a hint marker across target positions with pauses and sounds, then reports completion.
 * OnEnable starts a sequence unless a single-position showing has set disable. StartChangeing uses
 * local offsetPositions, Transforms found by tag, or the positions array, and sets the parent
 * HintWithAssets' enableCheckSteps to enableSteps; each sequence restores it to true before
 * raising OnFinished. ShowOnOnePosition and its delayed form show the marker at one Transform for
 * deley seconds, then raise OnFinishedOnePosition. Each start calls StopAllCoroutines first, so a
 * new sequence cancels the running one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ChangePositionsDeley : MonoBehaviour {

    public Transform[] positions;
    /// <summary>
    /// Read only when useOffsetPositionsAsLocal is set; element 0 is the starting local position.
    /// </summary>
    public Vector3[] offsetPositions;

    /// <summary>
    /// Read only when useTags is set; positions is rebuilt from these on every start, replacing
    /// whatever it held.
    /// </summary>
    public string[] tags;

    public bool useOffsetPositionsAsLocal;
    public bool useTags;
    public bool enableSteps;
    public float startAfter;

    public float deley;

    public UnityEvent OnFinished;
    public UnityEvent OnFinishedOnePosition;

    /// <summary>
    /// Blocks the OnEnable auto-start while a single-position showing is pending or running;
    /// ShowOnce clears it when done.
    /// </summary>
    bool disable = false;
    Transform toPosition;
    Transform current;
    bool played = false;

    private void OnEnable()
    {
        if (!disable) {
            // With no source at all, enabling shows the object where it is and never raises
            // OnFinished.
            if (offsetPositions.Length != 0 || positions.Length != 0 || tags.Length != 0)
            {
                StartChangeing();
            }    
        }
    }

    public void SetActiveAfter(float sec)
    {
        // Invoke finds the method by its name, so Activation must keep that name.
        Invoke("Activation", sec);
    }

    void Activation()
    {
        this.gameObject.SetActive(true);
    }

    public void ShowOnOnePositionAfer(Transform t)
    {
        toPosition = t;
        // disable is set at once, so enabling the object during the 1.4 second wait does not start
        // the multi-position sequence.
        Invoke("ShowOnceDeley", 1.4f);
        disable = true;
    }

    void ShowOnceDeley()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        // Requires HintWithAssets on this object or a parent; the same holds for every
        // GetComponentInParent call here.
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = enableSteps;
        StopAllCoroutines();
        this.transform.position = toPosition.position;
        this.gameObject.SetActive(true);
        StartCoroutine(ShowOnce(toPosition.position));
    }

    public void ShowOnOnePosition(Transform t)
    {
        disable = true;
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = enableSteps;
        StopAllCoroutines();
        this.transform.position = t.position;
        this.gameObject.SetActive(true);
        StartCoroutine(ShowOnce(t.position));
        
        // The sound plays unless the hint object is "22(Clone)"; then it plays only when t differs
        // from the last shown Transform, so repeats at one spot stay silent.
        if (HintWithAssets.instance != null && !HintWithAssets.instance.gameObject.name.Equals("22(Clone)"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        }
        else if (current != t)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        }
        current = t;
    }

    IEnumerator ShowOnce(Vector3 position)
    {
        // After deley seconds the marker hides and enableCheckSteps becomes true whatever
        // enableSteps was.
        yield return new WaitForSeconds(deley);
        this.gameObject.SetActive(false);
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = true;
        OnFinishedOnePosition.Invoke();
        disable = false;
    }

    public void StartChangeing()
    {
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = enableSteps;
        StopAllCoroutines();
        played = false;
        // No sound plays with no HintWithAssets instance, for "22(Clone)", or on level 78. On
        // level 34 "CFX4 Shiny (10)" is also silent once steps 1 and 3 are done.
        if (HintWithAssets.instance != null)
        {
            if (!HintWithAssets.instance.gameObject.name.Equals("22(Clone)"))
            {
                if(LevelController.currentLevelID!=78)
                {
                    if (LevelController.currentLevelID == 34)
                    {
                        if (!(HintWithAssets.instance.stepsDone[1] && HintWithAssets.instance.stepsDone[3] && this.gameObject.name == "CFX4 Shiny (10)"))
                        {
                            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
                        }
                    }
                    else
                    {
                        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
                    }
                }

                played = true;
            }
        }
        if (useOffsetPositionsAsLocal)
        {
            StartCoroutine(ChangeLocalPositions());
        }
        else
        {
            if (useTags)
            {
                // One slot per tag, filled below and compacted afterwards.
                positions = new Transform[tags.Length];

                for (int i = 0; i < tags.Length; i++)
                {
                    // A missing tag means a pair's colour is not on the scene; resetting the pair
                    // boxes should bring the tagged object back before FindWithTag below; a
                    // target that is still missing is left out of the sequence.
                    if ((GameObject)GameObject.FindWithTag(tags[i]) == null)
                    {
                        GameObject[] pairBoxes = GameObject.FindGameObjectsWithTag("pair");
                        bool one = false;
                        bool two = false;
                        bool three = false;
                        // Each pair box needs a second child, a Boca and a BocaController. The
                        // first box per colour name resets only if that colour's tagged object
                        // shows its first child. Later boxes of the same colour and boxes with
                        // other names always reset.
                        foreach (GameObject g in pairBoxes)
                        {
                            if (g.transform.GetChild(1).name.Equals("Zelena") && !one)
                            {
                                GameObject zelena = GameObject.FindWithTag("zelena");
                                if (zelena != null)
                                {
                                    if (zelena.transform.GetChild(0).gameObject.activeInHierarchy)
                                    {
                                        // Whatever enableSteps set at the start, enableCheckSteps
                                        // is true again after any reset here.
                                        HintWithAssets.instance.enableCheckSteps = false;
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
                                        HintWithAssets.instance.enableCheckSteps = true;
                                    }
                                }
                                one = true;
                            }
                            else if (g.transform.GetChild(1).name.Equals("Narandzasta") && !two)
                            {
                                GameObject narandzasta = GameObject.FindWithTag("narandzasta");
                                if (narandzasta != null)
                                {
                                    if (narandzasta.transform.GetChild(0).gameObject.activeInHierarchy)
                                    {
                                        HintWithAssets.instance.enableCheckSteps = false;
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
                                        HintWithAssets.instance.enableCheckSteps = true;
                                    }
                                }
                                two = true;
                            }
                            else if (g.transform.GetChild(1).name.Equals("Ljubicasta") && !three)
                            {
                                GameObject ljubicasta = GameObject.FindWithTag("ljubicasta");
                                if (ljubicasta != null)
                                {
                                    if (ljubicasta.transform.GetChild(0).gameObject.activeInHierarchy)
                                    {
                                        HintWithAssets.instance.enableCheckSteps = false;
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
                                        g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
                                        HintWithAssets.instance.enableCheckSteps = true;
                                    }
                                }
                                three = true;
                            }
                            else
                            {
                                HintWithAssets.instance.enableCheckSteps = false;
                                g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().Reset();
                                g.GetComponent<Boca>().bocaController.GetComponent<BocaController>().prvaBojaObj.GetComponent<SpriteRenderer>().sprite = null;
                                HintWithAssets.instance.enableCheckSteps = true;
                            }
                        }
                    }
                    GameObject tagged = GameObject.FindWithTag(tags[i]);
                    positions[i] = tagged != null ? tagged.transform : null;
                }
                // Unfound tags leave null slots, which are dropped; three tags with one still
                // missing give two positions.
                positions = System.Array.FindAll(positions, p => p != null);
                StartCoroutine(ChangePositions());
            }
            else
            {
                StartCoroutine(ChangePositions());
            }
        }
    }

    IEnumerator ChangePositions()
    {
        // The marker jumps to the first target before the startAfter wait, so it appears there at
        // once.
        if (positions.Length > 0)
        {
            this.transform.position = positions[0].position;
        }
        yield return new WaitForSeconds(startAfter);

        for (int i = 0; i < positions.Length; i++)
        {
            // AnimalBox or Slovo targets with a masked SpriteRenderer are skipped while their
            // BoxCollider is disabled; such targets must have a BoxCollider.
            if (positions[i].GetComponent<AnimalBox>() != null || positions[i].GetComponent<Slovo>() != null)
            {
                if(positions[i].gameObject.GetComponent<SpriteRenderer>() != null)
                {
                    if (positions[i].gameObject.GetComponent<SpriteRenderer>().maskInteraction != SpriteMaskInteraction.None)
                    {
                        if (!positions[i].gameObject.GetComponent<BoxCollider>().enabled)
                        {
                            continue;
                        }
                    }
                }
            }

            // A "KobraPos" under a Slovo is skipped while the parent's sprite is masked; the
            // parent must have a SpriteRenderer.
            if (positions[i].gameObject.name.Equals("KobraPos") && positions[i].parent.GetComponent<Slovo>() != null)
            {
                if (positions[i].parent.GetComponent<SpriteRenderer>().maskInteraction != SpriteMaskInteraction.None)
                {
                    continue;
                }
            }
            this.transform.position = positions[i].position;
            // A single-target run stays silent, as does level 78.
            if (positions.Length > 1)
            {
                if (LevelController.currentLevelID != 78)
                {
                    SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
                }
            }
            yield return new WaitForSeconds(deley);
            // Replays after every target except the last; with three targets it plays after the
            // first and second.
            if (this.GetComponent<ParticleSystem>() != null && i < positions.Length - 1)
            {
                this.GetComponent<ParticleSystem>().Play();
            }
        }
        // Reached even when every target was skipped. The object deactivates itself after
        // OnFinished, which also ends this coroutine.
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = true;
        OnFinished.Invoke();
        this.gameObject.SetActive(false);
    }

    IEnumerator ChangeLocalPositions()
    {
        // Needs at least one offset. Later offsets come every deley seconds, with a particle
        // replay and sound only if a ParticleSystem is present.
        this.transform.localPosition = offsetPositions[0];
        yield return new WaitForSeconds(startAfter);
        for (int i = 1; i < offsetPositions.Length; i++)//start from 1
        {
            yield return new WaitForSeconds(deley);
            this.transform.localPosition = offsetPositions[i];
            if (this.GetComponent<ParticleSystem>() != null)
            {
                this.GetComponent<ParticleSystem>().Play();
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
            }
        }
        // Holds the last offset for deley seconds; unlike ChangePositions this leaves the object
        // active.
        yield return new WaitForSeconds(deley);
        this.GetComponentInParent<HintWithAssets>().enableCheckSteps = true;
        OnFinished.Invoke();
    }

    public void ChangePositionParticle(Transform t)
    {
        // Levels 97 and 82 play a sound; other levels move the marker silently.
        if(LevelController.currentLevelID == 97)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        }

        if (LevelController.currentLevelID == 82)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.HINT_EFFECT);
        }

        this.transform.position = t.position;
    }

    public void SetStepDone(int index)
    {
        StartCoroutine(StepDoneDeley(index));
    }

    /// <summary>
    /// Uses the same 1.4 second delay as ShowOnOnePositionAfer. A StopAllCoroutines from a new
    /// start cancels it, and the step is then never marked.
    /// </summary>
    IEnumerator StepDoneDeley(int index)
    {
        yield return new WaitForSeconds(1.4f);
        HintWithAssets.instance.SetStepDone(index);
    }
}
