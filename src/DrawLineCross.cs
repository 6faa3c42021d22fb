/*
 * Runs a dot-connecting puzzle on a 5x5 grid of dots. The player drags across neighbouring dots to
 * trace a closed path, which is then compared with a fixed cyclic order of twelve dots. While the
 * mouse is held, Update turns raycast hits into an ordered list of dot transforms (currentDots),
 * mirrored by a LineRenderer; re-entering the previous dot steps the path back. On release,
 * CheckWin either starts the FinishLeve success flash or the WrongSelected error flash. A hint
 * mode read from HintWithAssets uses the same code: it switches colliders and the background off,
 * blocks certain dots and advances hint steps. ShowDrawingTable must run first so the grid exists,
 * and Restart clears the selection, sprites and colliders.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DrawLineCross : MonoBehaviour {

    /// <summary>
    /// onConnect fires on the first dot of a stroke and on every hit of a neighbouring dot, before
    /// the code decides whether the hit extends or shortens the path. onRestart fires whenever
    /// CheckWin rejects the path.
    /// </summary>
    public UnityEvent onConnect, onRestart;
    private const int zAxcisForDot = 0;
    private const int zAxcisForLine = 5;
    /// <summary>
    /// When assigned, receives the dot transforms in winCombination order once the grid is built.
    /// </summary>
    public PointerPokretHallper helper;
    /// <summary>
    /// Switched off while the table is being shown or a hint plays, and switched back on when input
    /// should resume.
    /// </summary>
    public BoxCollider background;
    /// <summary>
    /// Looked up by name in OnEnable when unassigned; the raycast in Update uses Camera.main
    /// instead.
    /// </summary>
    Camera HudCamera;

    /// <summary>
    /// Reused every frame by the held-mouse raycast in Update.
    /// </summary>
    Ray ray;
    RaycastHit hit;
    public GameObject DrawingTable;
    public GameObject dotPrefab;
    
    /// <summary>
    /// The traced path in order, with element 0 as the start. A closed path repeats the start as
    /// its last element. A new list is created on each OnEnable.
    /// </summary>
    private List<Transform> currentDots;
    /// <summary>
    /// showOnce records that the grid was created. once records that hint mode switched the
    /// background off, so Update switches it back on a single time when the hint ends.
    /// </summary>
    private bool showOnce=false,once=false;

    /// <summary>
    /// True from the first dot of a stroke until mouse release; it selects between the start branch
    /// and the extend branch in Update.
    /// </summary>
    bool startedLineRenderer = false;
    /// <summary>
    /// Name of the dot last handled, so holding the cursor on one dot is processed once. An empty
    /// string means no dot was touched since the last release, and CheckWin is then skipped.
    /// </summary>
    string lastAdded = "";

    public Material materialForLineRenderer;
    public LineRenderer lineR;
    /// <summary>
    /// Twelve names set in the constructor and read as a cycle. Each consecutive pair, including
    /// last to first, differs by one in both grid indices, so every step is a diagonal neighbour.
    /// </summary>
    private List<string> winCombination;

    public UnityEvent onFinish,onMistake;

    /// <summary>
    /// redDot with its pink tint marks dots in the path, and Update also uses it as the "already
    /// visited" flag.
    /// </summary>
    public Sprite innerDot;
    public Sprite outerDot;
    public Sprite redDot;
    public Sprite normalDot;

    public Level levelScript;
    /// <summary>
    /// On the first call, showOnce is set before the second check, so both CreateDots and ShowDots
    /// are scheduled one second later; later calls only schedule ShowDots. The background collider
    /// is off until those run.
    /// </summary>
    public void ShowDrawingTable()
    {
        if (!showOnce)
        {
            background.enabled = false;
            showOnce = true;
            Invoke("CreateDots", 1);
        }
        if (showOnce)
        {
            background.enabled = false;
            Invoke("ShowDots",1);
        }
            

        
    }


    /// <summary>
    /// Builds 25 dots named "dot_" + i + j, where i is the column (x offset -2..2) and j is the
    /// row. For example, i=1, j=2 gives "dot_12" at the table position plus (-1, 0, 0).
    /// Instantiating in world space and then calling SetParent keeps a world spacing of one unit,
    /// which the 1.2 neighbour test in Update relies on.
    /// </summary>
    void CreateDots()
    {
        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                GameObject go = Instantiate(dotPrefab, DrawingTable.transform.position + new Vector3(-2 + i, -2 + j, 0), Quaternion.identity);
                go.name = "dot_" + i.ToString() + j.ToString();
                go.transform.SetParent(DrawingTable.transform);
                // Local z is forced to 0 so every dot lies on the table plane, whatever the depth
                // of the table.
                go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, 0);
                // In hint mode each dot is created with its collider off, so the raycast cannot
                // hit it until the collider is re-enabled.
                if (HintWithAssets.instance.playHint)
                {
                    go.GetComponent<BoxCollider>().enabled = false;
                }
            }
        }

        if (!HintWithAssets.instance.playHint)
        {
            background.enabled = true;
        }
        // Helper gets the twelve target dots in cycle order, looked up by name among the table's
        // children.
        if(helper != null)
        {
            foreach (string s in winCombination)
            {
                helper.instanciraniObjekti.Add(DrawingTable.transform.Find(s));
            }
        }
    }

    /// <summary>
    /// Reactivates every child. Colliders come back only outside hint mode, and the null check
    /// covers children whose collider FinishLeve destroyed.
    /// </summary>
    void ShowDots()
    {
        if (!HintWithAssets.instance.playHint)
        {
            background.enabled = true;
        }
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            DrawingTable.transform.GetChild(i).gameObject.SetActive(true);
            if (DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>() != null)
            {
                if(!HintWithAssets.instance.playHint)
                    DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Hides every child and turns off any collider still present, so nothing can be hit while the
    /// table is away.
    /// </summary>
    public void HideDots()
    {
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            DrawingTable.transform.GetChild(i).gameObject.SetActive(false);
            if (DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>() != null)
            {
                DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Recreating the list drops any earlier path. Restart(0) goes through Invoke, so the reset
    /// runs after OnEnable returns rather than inside it.
    /// </summary>
    public void OnEnable()
    {
        currentDots = new List<Transform>();

        if (HudCamera == null)
        {
            print("Hud Camera je null");
            HudCamera = GameObject.Find("Main Camera").GetComponent<Camera>();

        }

        Restart(0);
    }
    void Start () {
        // A sorting order of -5 is below the default 0, so the line draws beneath sprites left at
        // the default order.
        lineR.GetComponent<Renderer>().sortingOrder = -5;
    }


    private void Update()
    {
        // The background follows hint mode: off while a hint plays, and back on once after it
        // ends.
        if(HintWithAssets.instance.playHint)
        {
            background.enabled = false;
            once = true; 
        }
        else if(!HintWithAssets.instance.playHint && once)
        {
            background.enabled = true;
            once = false;
        }
        // Once FinishLeve sets finish, dragging and release checks stop for good.
        if(!finish)
        {
            if (Input.GetMouseButton(0))
            {
                ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hit))
                {

                    // Skips only the case where a hint plays, the hit is dot_12 and the path is
                    // empty, so during a hint the stroke cannot begin on dot_12.
                    if (!HintWithAssets.instance.playHint || !hit.collider.name.Contains("dot_12")||currentDots.Count != 0)
                    {
                        // Start branch, run for the first dot hit in a stroke. The dot is appended
                        // only if it is not already in the path.
                        if (hit.collider.name.Contains("dot_") && !startedLineRenderer)
                        {
                            // && binds tighter than ||, so the hint step completes when (dot_12
                            // and hint and one dot held) or whenever two dots are already held.
                            if (hit.collider.name.Contains("dot_12") && HintWithAssets.instance.playHint && currentDots.Count == 1 || currentDots.Count ==2)
                            {
                                HintWithAssets.instance.SetNextStepDone();
                            }
                            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOTS_CONNECTED);
                            onConnect.Invoke();
                            lineR.enabled = true;
                            hit.collider.GetComponent<SpriteRenderer>().sprite = redDot;
                            hit.collider.GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
                            if (!currentDots.Contains(hit.collider.transform))
                            {
                                currentDots.Add(hit.collider.transform);
                            }
                            RefreshLinerenderer();
                            lastAdded = hit.collider.name;
                            startedLineRenderer = true;
                        }
                        else if (hit.collider.name.Contains("dot_") && startedLineRenderer && lastAdded != hit.collider.name)
                        {
                            // Advances the hint on each new dot, except for dot_01 with two dots
                            // held during a hint, which the backtrack guard below also exempts.
                            if (HintWithAssets.hintPlaying != -1)
                            {
                                if (!hit.collider.name.Contains("dot_01") || currentDots.Count != 2 || !HintWithAssets.instance.playHint)
                                {
                                    HintWithAssets.instance.SetNextStepDone();
                                }

                            }
                            // Strict box of ±1.2 around the last dot's world position. With
                            // one-unit spacing this admits the eight surrounding dots, diagonals
                            // included. From dot_12 at (-1,0), dot_03 at (-2,1) differs by (1,1)
                            // and passes; dot_14 differs by (0,2) and fails.
                            if (hit.collider.transform.position.x < currentDots[currentDots.Count - 1].transform.position.x + 1.2f &&
                                hit.collider.transform.position.x > currentDots[currentDots.Count - 1].transform.position.x - 1.2f &&
                                hit.collider.transform.position.y < currentDots[currentDots.Count - 1].transform.position.y + 1.2f &&
                                hit.collider.transform.position.y > currentDots[currentDots.Count - 1].transform.position.y - 1.2f)
                            {
                                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.DOTS_CONNECTED);
                                onConnect.Invoke();
                                Transform skinnableDot = hit.collider.transform;
                                int count = currentDots.Count;
                                // Re-entering the second-to-last dot removes the last one. For
                                // example, [dot_01, dot_12, dot_03] with a hit on dot_12 becomes
                                // [dot_01, dot_12], and dot_03 turns white again.
                                if (count > 1 && currentDots[count - 2].name == skinnableDot.name)
                                {
                                    
                                    // During a hint, stepping back from [dot_01, dot_12] onto
                                    // dot_01 is ignored and the path stays as it is.
                                    if (!hit.collider.name.Contains("dot_01") || currentDots.Count != 2 || !HintWithAssets.instance.playHint)
                                    {
                                        count = currentDots.Count;
                                        currentDots[count - 1].gameObject.GetComponent<SpriteRenderer>().sprite = normalDot;
                                        currentDots[count - 1].gameObject.GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
                                        currentDots.RemoveAt(count - 1);
                                        RefreshLinerenderer();
                                        lastAdded = skinnableDot.name;

                                    }
                                        
                                }
                                else if (hit.collider.GetComponent<SpriteRenderer>().sprite != redDot || hit.collider.name ==currentDots[0].gameObject.name)
                                {
                                    hit.collider.GetComponent<SpriteRenderer>().sprite = redDot;
                                    hit.collider.GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
                                    currentDots.Add(skinnableDot);
                                    RefreshLinerenderer();
                                    lastAdded = skinnableDot.name;
                                }

                            }
                        }
                    }
                }
            }
        }
        // During hint steps 3 to 13 a release is ignored, so the stroke and its state continue
        // across releases.
        if (Input.GetMouseButtonUp(0))
        {
            if(HintWithAssets.currentStep < 3 || HintWithAssets.currentStep > 13)
            {
                if(!finish)
                { 
                    // Checks only when a dot was touched in this stroke.
                    if (!lastAdded.Equals(""))
                    {
                        CheckWin();
                    }
                }

                lastAdded = "";
                startedLineRenderer = false;
            }
           
        }
        
    }

    void RefreshLinerenderer()
    {
        // Rebuilds every point from currentDots, so removals shorten the line and an empty path
        // leaves no points.
        lineR.positionCount = currentDots.Count;
        for (int i = 0; i < currentDots.Count; i++)
        {
            lineR.SetPosition(i, currentDots[i].position);
        }
    }

    /// <summary>
    /// Validates the path, then starts the success or failure sequence.
    /// </summary>
    public void CheckWin()
    {
     
        string[] selected = new string[currentDots.Count];
        bool win = true;
        for (int i = 0; i < currentDots.Count; i++)
        {
            selected[i] = currentDots[i].name;
        }
        
        // A closed twelve-dot loop has 13 entries, because the start repeats at the end. A wrong
        // length counts as a mistake with the error sound; failures in the later branches only
        // restart.
        if(selected.Length != winCombination.Count + 1)
        {
            onMistake.Invoke();
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
            win = false;
            if(currentDots.Count > 0)
                if(!HintWithAssets.instance.playHint)
                    StartCoroutine(WrongSelected());
        }
        else if (selected[0] != selected[selected.Length-1])
        {
            win = false;
        }
        else
        {
            // Walks the path against winCombination as a cycle, allowing any start dot and either
            // direction. Example: dot_12 (index 1) then dot_03 (index 2) sets forward, and the
            // following dots must be indices 3..11, then 0, then 1 again, which closes on the
            // start.
            int winCombinationIndex = 0;
            //iskoristen index
            int usedIndex = -1;
            bool forward = true;
            for (int i = 0; i < selected.Length; i++)
            {
                
                // Any dot outside the twelve fails at once.
                if (winCombination.Contains(selected[i]))
                {
                    if(winCombinationIndex == 0)
                    {
                        // The first dot fixes the starting index.
                        usedIndex = winCombination.IndexOf(selected[i]);
                    }
                    else if(winCombinationIndex == 1)//postavi mi prema kojem indexu da se usmjerim prema redoslijedu tocaka 
                    {
                        // The second dot must be a cyclic neighbour of the first, and which side
                        // it matches sets the direction. For usedIndex 0, the backward candidate
                        // wraps to 11 (dot_10) and the forward one is 1 (dot_12).
                        int nextIndex = usedIndex - 1;
                        if (nextIndex < 0)
                            nextIndex = winCombination.Count - 1;
                        int nextIndex2 = usedIndex + 1;
                        if (nextIndex2 > winCombination.Count-1)
                            nextIndex2 = 0;

                        if(winCombination[nextIndex] == selected[i])//nazad
                        {
                            forward = false;
                            usedIndex = nextIndex;
                        }
                        else if(winCombination[nextIndex2] == selected[i])//naprijed
                        {
                            forward = true;
                            usedIndex = nextIndex2;
                        }
                        else
                        {
                            win = false;
                            break;
                        }
                    }
                    else
                    {
                        // From the third dot on, the index steps by one in the chosen direction
                        // with wrap-around, and each dot must match. The final entry therefore has
                        // to land back on the starting index.
                        if (forward)
                        {
                            usedIndex++;
                            if (usedIndex > winCombination.Count - 1)
                            {
                                usedIndex = 0;
                            }

                            if (selected[i] != winCombination[usedIndex])
                            {
                                win = false;
                                break;
                            }

                        }
                        else
                        {

                            usedIndex--;

                            if (usedIndex < 0)
                            {
                                usedIndex = winCombination.Count - 1;
                            }

                            if (selected[i] != winCombination[usedIndex])
                            {
                                win = false;
                                break;
                            }
                        }
                        
                    }
                    winCombinationIndex++;
                }
                else
                {
                    win = false;
                    break;
                }
                
            }
        }

        if (win)
        {
            onFinish.Invoke();
            // The success sequence runs as a coroutine because of its half-second pauses.
            StartCoroutine(FinishLeve());
        }
        else
        {
            // Every rejected path raises onRestart; outside hint mode the error flash also plays
            // and then clears the path.
            onRestart.Invoke();
            if(!HintWithAssets.instance.playHint)
            {
                StartCoroutine(WrongSelected());
            }
        
        }
    }
    /// <summary>
    /// Only ever set to true in this class; it locks input after a win.
    /// </summary>
    bool finish=false;
    /// <summary>
    /// Removes the table's colliders, flashes a pattern three times with half-second pauses, then
    /// plays the achievement sound, flips the parent Animator's "Front" flag, hides the dots and
    /// calls levelScript.FinishLevel.
    /// </summary>
    IEnumerator FinishLeve()
    {
        finish = true;
        // Needs the table to have a grandparent; the collider there and the one on the table are
        // removed along with every dot collider.
        Destroy(DrawingTable.transform.parent.transform.parent.GetComponent<BoxCollider>());
        Destroy(DrawingTable.GetComponent<BoxCollider>());
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            Destroy(DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>());
		}

        background.enabled = false;


        // Destroy takes effect at the end of the frame, so these colliders still exist here;
        // disabling them takes them out of raycasts right away.
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>() != null)
            {
                DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
            }
        }


        for (int i = 0; i < DrawingTable.transform.childCount;  i++)
        {
            // The pattern gives five interior dots innerDot, the eight corner and edge-midpoint
            // dots outerDot, and every other dot the red tint.
            if (DrawingTable.transform.GetChild(i).name == "dot_11" || DrawingTable.transform.GetChild(i).name == "dot_13"
            || DrawingTable.transform.GetChild(i).name == "dot_22" || DrawingTable.transform.GetChild(i).name == "dot_31"
            || DrawingTable.transform.GetChild(i).name == "dot_33" )
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = innerDot;
            }
            else if(DrawingTable.transform.GetChild(i).name == "dot_00" || DrawingTable.transform.GetChild(i).name == "dot_02" ||
                DrawingTable.transform.GetChild(i).name == "dot_04" || DrawingTable.transform.GetChild(i).name == "dot_20" ||
                DrawingTable.transform.GetChild(i).name == "dot_24" || DrawingTable.transform.GetChild(i).name == "dot_40" ||
                DrawingTable.transform.GetChild(i).name == "dot_42" || DrawingTable.transform.GetChild(i).name == "dot_44"
                )
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = outerDot;
            }
            else if (DrawingTable.transform.GetChild(i).name.Contains("dot"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = redDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
            }
           
        }

        // Each half-second pause alternates the pattern with plain white dots, which makes a
        // blink.
        yield return new WaitForSeconds(0.5f);
        
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).name.Contains("dot_"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = normalDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
        }
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).name == "dot_11" || DrawingTable.transform.GetChild(i).name == "dot_13"
            || DrawingTable.transform.GetChild(i).name == "dot_22" || DrawingTable.transform.GetChild(i).name == "dot_31"
            || DrawingTable.transform.GetChild(i).name == "dot_33")
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = innerDot;
            }
            else if (DrawingTable.transform.GetChild(i).name == "dot_00" || DrawingTable.transform.GetChild(i).name == "dot_02" ||
                DrawingTable.transform.GetChild(i).name == "dot_04" || DrawingTable.transform.GetChild(i).name == "dot_20" ||
                DrawingTable.transform.GetChild(i).name == "dot_24" || DrawingTable.transform.GetChild(i).name == "dot_40" ||
                DrawingTable.transform.GetChild(i).name == "dot_42" || DrawingTable.transform.GetChild(i).name == "dot_44"
                )
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = outerDot;
            }
            else if (DrawingTable.transform.GetChild(i).name.Contains("dot"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = redDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
            }
           
        }

        yield return new WaitForSeconds(0.5f);
      
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).name.Contains("dot_"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = normalDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).name == "dot_11" || DrawingTable.transform.GetChild(i).name == "dot_13"
            || DrawingTable.transform.GetChild(i).name == "dot_22" || DrawingTable.transform.GetChild(i).name == "dot_31"
            || DrawingTable.transform.GetChild(i).name == "dot_33")
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = innerDot;
            }
            else if (DrawingTable.transform.GetChild(i).name == "dot_00" || DrawingTable.transform.GetChild(i).name == "dot_02" ||
                DrawingTable.transform.GetChild(i).name == "dot_04" || DrawingTable.transform.GetChild(i).name == "dot_20" ||
                DrawingTable.transform.GetChild(i).name == "dot_24" || DrawingTable.transform.GetChild(i).name == "dot_40" ||
                DrawingTable.transform.GetChild(i).name == "dot_42" || DrawingTable.transform.GetChild(i).name == "dot_44"
                )
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = outerDot;
            }
            else if (DrawingTable.transform.GetChild(i).name.Contains("dot"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = redDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
            }

        }
        yield return new WaitForSeconds(0.5f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        // Clears the Animator bool "Front" on the table's parent.
        DrawingTable.transform.parent.GetComponent<Animator>().SetBool("Front", false);

        for (int i = 0; i < DrawingTable.transform.childCount; i++)
        {
            DrawingTable.transform.GetChild(i).gameObject.SetActive(false);
        }

        // The background is re-enabled only after FinishLevel has been called.
        levelScript.FinishLevel();

        background.enabled = true;
    }


    /// <summary>
    /// Error flash lasting about 0.9 seconds: path dots red, other dots outerDot, alternating with
    /// white. Loops start at index 1, so child 0 is never touched, and every other child must have
    /// a BoxCollider and a SpriteRenderer. Colliders stay off until the end.
    /// </summary>
    IEnumerator  WrongSelected()
    {
        for (int i = 1; i < DrawingTable.transform.childCount; i++)
        {
            DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
            if (currentDots.Contains(DrawingTable.transform.GetChild(i)))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = redDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);
            }
            else
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = outerDot;
            }
        }
        yield return new WaitForSeconds(0.3f);

        for (int i = 1; i < DrawingTable.transform.childCount; i++)
        {
            if (DrawingTable.transform.GetChild(i).name.Contains("dot_"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = normalDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 1; i < DrawingTable.transform.childCount; i++)
        {
            if (currentDots.Contains(DrawingTable.transform.GetChild(i)))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = redDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(206, 149, 149, 255);

            }
            else
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = outerDot;
            }
        }

        yield return new WaitForSeconds(0.3f);

        for (int i = 1; i < DrawingTable.transform.childCount; i++)
        {
            // Colliders return only outside hint mode.
            if (!HintWithAssets.instance.playHint)
            {
                DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            }
                
            if( DrawingTable.transform.GetChild(i).name.Contains("dot_"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = normalDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);
            }
            
        }

        // The path is cleared and the line hidden. Its old points remain until the next stroke
        // start calls RefreshLinerenderer.
        currentDots.Clear();
        lineR.enabled = false;
    }

    /// <summary>
    /// Invoke looks up the method by the name "delay", so renaming that method silently stops every
    /// restart.
    /// </summary>
    public void Restart(float delay)
    {
        Invoke("delay",delay);
    }
    void delay()
    {
        // Cancels any running flash or finish coroutine on this component, so it cannot overwrite
        // sprites or colliders after the reset.
        StopAllCoroutines();
        // As in WrongSelected, child 0 is skipped, and every other child needs a BoxCollider and a
        // SpriteRenderer.
        for (int i = 1; i < DrawingTable.transform.childCount; i++)
        {
            if (!HintWithAssets.instance.playHint)
            {
                DrawingTable.transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
            }
                
            if ( DrawingTable.transform.GetChild(i).name.Contains("dot_"))
            {
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().sprite = normalDot;
                DrawingTable.transform.GetChild(i).GetComponent<SpriteRenderer>().color = new Color32(255, 255, 255, 255);

            }
        }
     
        currentDots.Clear();
        // With an empty path, the refresh also leaves the line with zero points.
        lineR.positionCount = 0;
        startedLineRenderer = false;
        RefreshLinerenderer();
    }
    /// <summary>
    /// Sets the target cycle when the component is constructed. winCombination is private and not
    /// serialized, so the Inspector cannot overwrite this list.
    /// </summary>
    public DrawLineCross(){
        this.lastAdded = "";
        List<string> _winCombination = new List<string>();
        _winCombination.Add("dot_01");
        _winCombination.Add("dot_12");
        _winCombination.Add("dot_03");
        _winCombination.Add("dot_14");
        _winCombination.Add("dot_23");
        _winCombination.Add("dot_34");
        _winCombination.Add("dot_43");
        _winCombination.Add("dot_32");
        _winCombination.Add("dot_41");
        _winCombination.Add("dot_30");
        _winCombination.Add("dot_21");
        _winCombination.Add("dot_10");
        this.winCombination = _winCombination;
    }
}
