/*
 * Runs one cube of a pair-matching memory game in which every cube instance shares static state:
 * the first pick (obj1, name1), the second pick, the count of open picks (activator), the number
 * of matched pairs (correct) and the list of cubes turned during the round. MemoryGame is the
 * click handler. The first accepted click after a reset calls bl.ShowAndHide instead of flipping.
 * Later clicks flip the cube and either lock a matching pair or leave activator at 2. Every
 * instance's Update watches that shared state, so whichever cube updates first runs Mistake, which
 * turns back the wrong pair or, with resetAllOnMistake, every opened cube. At eight matches Update
 * runs the finish sequence, which calls Level.FinishLevel on a fixed ancestor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MemoryGameCubeIstorija : MonoBehaviour {

    public GameObject pic;
    /// <summary>
    /// When true, a mistake unlocks and turns back every cube in openedObject and zeroes correct;
    /// when false, only the mismatched pair turns back.
    /// </summary>
    public bool resetAllOnMistake;
    /// <summary>
    /// First face-up pick of the current attempt, shared by all cubes; null means no pick is
    /// pending.
    /// </summary>
    public static GameObject obj1;
    private static GameObject obj2;
    /// <summary>
    /// Colliders of all cubes on the board, switched off together while a turn-back animation
    /// plays; DelayFinish also hides each one's first child.
    /// </summary>
    public BoxCollider[] bc;
    public BoxCollider tabla;
    public BoxCollider tablica;
    public BoxCollider background;
    public BlocksIstorija bl;
    /// <summary>
    /// Number of face-up unmatched picks: 1 after the first pick and 2 after a mismatching second
    /// pick, which Update treats as a mistake and drops back to 0; a match sets it to 0 directly.
    /// </summary>
    private static int activator;
    private static string name1;
    private static string name2;
    /// <summary>
    /// Matched pairs so far; Update starts the finish sequence when this reaches 8.
    /// </summary>
    private static int correct;
    /// <summary>
    /// Per cube: true while this cube is face up from a pick, which makes MemoryGame ignore it
    /// until TrackerController clears it.
    /// </summary>
    private bool tracker;
    /// <summary>
    /// False until the first click of a round, which calls bl.ShowAndHide instead of flipping a
    /// cube; every reset coroutine sets it false again.
    /// </summary>
    private static bool rotated;
    /// <summary>
    /// Holds the text "locked" once the cube is part of a match; any other value, including empty
    /// or null, leaves it clickable.
    /// </summary>
    public string locked;
    /// <summary>
    /// Both cubes of every completed attempt, matched or not, appended in pick order; it is only
    /// replaced in DelayAll and HintRestart, so on the other path a cube picked again after turning
    /// back is added again.
    /// </summary>
    private static List<GameObject> openedObject;
    /// <summary>
    /// Per-instance guards so the achievement sound and FinishLevel run once per cube, even though
    /// Update restarts DelayFinish every frame while correct stays 8.
    /// </summary>
    private bool once;
    private bool once2;

    // Use this for initialization
    void Start () {
        // Static fields outlive the scene, so each cube clears them here; activator, name1 and
        // name2 are left as they are.
        rotated = false;
        correct = 0;
        obj1 = null;
        obj2 = null;
        openedObject = new List<GameObject>();

	}
 
    // Update is called once per frame
    void Update () {
        // A second pick that did not match leaves activator at 2. Delay receives obj1 and obj2 as
        // arguments when Mistake starts it, so nulling them right after does not affect the
        // turn-back.
        if (activator == 2)
        {
            Mistake();
            obj1 = null;
            obj2 = null;
            activator -= 2;
        }
        // Every cube checks this every frame, so DelayFinish is started repeatedly until it sets
        // correct back to 0 at its end, about 2.5 seconds later (1.5 + 0.52 + 0.4 + 0.1).
        if (correct == 8)
        {
            StartCoroutine(DelayFinish());
        }
 
	}
    public void Enable()
    {
        pic.gameObject.SetActive(true);
    }
    public void Disable()
    {
        pic.gameObject.SetActive(false);
    }
    public void MemoryGame()
    {
        // Ignored for locked cubes and for cubes already face up.
        if (locked != "locked" && tracker == false)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            if (activator <= 3)
            {
                //objekat se okrece
                if (rotated == false)
                {
                    bl.ShowAndHide();
                    rotated=true;
                }
                else
                {
                    // A pick is accepted while at least one slot is free; the cube's collider is
                    // switched off so it cannot be clicked again while face up.
                    if (obj1 == null || obj2 == null)
                    {
                        gameObject.GetComponent<Animator>().Play("MemoryGameCube");
                        gameObject.GetComponent<BoxCollider>().enabled = false;
                        activator++;
                        tracker = true;
                        if (obj1 == null)
                        {
                            obj1 = gameObject;
                            gameObject.GetComponent<Animator>().Play("MemoryGameCube");
                            gameObject.GetComponent<BoxCollider>().enabled = false;
                            name1 = gameObject.name;
                        }
                        else
                        {
                            // Both cubes are recorded before comparing, so DelayAll and
                            // HintRestart can turn back matched pairs as well as this attempt.
                            openedObject.Add(obj1);
                            openedObject.Add(gameObject);
                            obj2 = gameObject;
                            name2 = gameObject.name;
                            // Cubes pair by GameObject name. On a match both are locked, correct
                            // grows, and the slots and activator clear at once; on a mismatch
                            // nothing is cleared here and Update handles it next frame.
                            if (name1.Equals(name2))
                            {
                                obj1.GetComponent<MemoryGameCubeIstorija>().Locked();
                                Locked();
                                correct = correct + 1;
                                obj1 = null;
                                obj2 = null;
                                activator = 0;

                            }
                           
                        }
                    }
                    else if (activator > 0)
                    {
                        if (locked != "locked")
                        {
                            gameObject.GetComponent<Animator>().Play("MemoryGameCubeBack");
                            gameObject.GetComponent<BoxCollider>().enabled = true;
                            tracker = false;
                            activator--;
                        }
                    }
                    
                }
            }
        }
    }
    public void Locked()
    {
        // Sets the lock only when the field is empty or null, so any other text already in locked
        // is kept.
        if (locked == "" || locked==null)
        {
            locked = "locked";
        }
    }
    public void Unlock()
    {
        locked = "";
    }
    /// <summary>
    /// Called from Update on whichever cube saw the mismatch first, so that cube's
    /// resetAllOnMistake, bc and background decide the outcome.
    /// </summary>
    public void Mistake()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        if (resetAllOnMistake == false)
        {
            foreach (BoxCollider boxes in bc)
            {
                boxes.enabled = false;
            }
            StartCoroutine(Delay(obj1, obj2));
        }
        else
        {
            
            StartCoroutine(DelayAll());
        }

    }


    IEnumerator Delay(GameObject obj1, GameObject obj2)
    {
        // Earlier matched pairs stay locked face up on this path, so correct keeps counting them.
        rotated = false;
        // Background and all cube colliders stay off for 2.5 seconds: 1.5 seconds showing the
        // wrong pair, then 1 second for the turn-back animation, after which only the two cubes
        // get their own collider back.
        background.enabled = false;
        yield return new WaitForSeconds(1.5f);
        obj1.GetComponent<Animator>().Play("MemoryGameCubeBack");
        obj2.GetComponent<Animator>().Play("MemoryGameCubeBack");
        foreach(BoxCollider boxes in bc)
        {
            boxes.enabled = false;
        }
        yield return new WaitForSeconds(1f);
       
       
        obj1.GetComponent<BoxCollider>().enabled = true;
        obj2.GetComponent<BoxCollider>().enabled = true;

        // Clearing tracker is what lets MemoryGame accept these two cubes again.
        obj1.GetComponent<MemoryGameCubeIstorija>().TrackerController();
        obj2.GetComponent<MemoryGameCubeIstorija>().TrackerController();
        foreach (BoxCollider boxes in bc)
        {
            boxes.enabled = true;
        }
        background.enabled = true;
    }


    IEnumerator DelayAll()
    {
        rotated = false;
        background.enabled = false;
        // Zeroed because every matched pair in openedObject is unlocked and turned back below.
        correct = 0;
        foreach (BoxCollider boxes in bc)
        {
            boxes.enabled = false;
        }
        yield return new WaitForSeconds(1.5f);


        foreach (GameObject gO in openedObject)
        {
            gO.GetComponent<MemoryGameCubeIstorija>().Unlock();
            gO.GetComponent<Animator>().Play("MemoryGameCubeBack");

        }
        yield return new WaitForSeconds(1f);
        foreach (GameObject gO in openedObject)
        {
            gO.GetComponent<BoxCollider>().enabled = true;
            gO.GetComponent<MemoryGameCubeIstorija>().TrackerController();
        }
        // A fresh list makes the next round start empty.
        openedObject = new List<GameObject>();


        foreach (BoxCollider boxes in bc)
        {
            boxes.enabled = true;
        }
        background.enabled = true;
    }
    IEnumerator DelayFinish()
    {
        // Destroy on tabla removes only that BoxCollider component, not its GameObject.
        Destroy(tabla);
        background.enabled = false;
        yield return new WaitForSeconds(1.5f);
        if (!once)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
            once = true;
        }

        // Relies on a fixed hierarchy: the grandparent holds an Animator with a Front bool, and
        // the fourth ancestor holds the Level component.
        transform.parent.parent.GetComponent<Animator>().SetBool("Front", false);
        yield return new WaitForSeconds(0.52f);
        foreach(BoxCollider b in bc)
        {
            b.transform.GetChild(0).gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(0.4f);
        if (!once2)
        {
            transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
            once2 = true;
        }
        yield return new WaitForSeconds(0.1f);
        transform.parent.gameObject.SetActive(false);
        // Shared state is reset last; setting correct to 0 is what stops Update from starting
        // further DelayFinish runs.
        name1 = "";
        name2 = "";
        correct = 0;
        activator = 0;
        obj1 = null;
        obj2 = null;
    }
    /// <summary>
    /// Resets the board around a hint. All picks and matches are unlocked and turned back, correct
    /// and activator go to 0, and after 1 second every cube's tracker is cleared. Only the passed
    /// collider is switched back on; the ones in bc and background stay off.
    /// </summary>
    public void RestartIfHint(BoxCollider cube)
    {
        StartCoroutine(HintRestart(cube));
    }
    IEnumerator HintRestart(BoxCollider cube)
    {
        rotated = false;
        activator = 0;
        background.enabled = false;
        correct = 0;
        foreach (BoxCollider boxes in bc)
        {
            boxes.enabled = false;
        }
        // Handled separately because a pending single pick is not yet in openedObject.
        if (obj1 != null)
        {
            obj1.GetComponent<MemoryGameCubeIstorija>().Unlock();
            obj1.GetComponent<Animator>().Play("MemoryGameCubeBack");
        }
        foreach (GameObject gO in openedObject)
        {
            gO.GetComponent<MemoryGameCubeIstorija>().Unlock();
            gO.GetComponent<Animator>().Play("MemoryGameCubeBack");

        }
        yield return new WaitForSeconds(1f);
        foreach (BoxCollider b in bc)
        {
            b.gameObject.GetComponent<MemoryGameCubeIstorija>().TrackerController();
        }
        if (obj1 != null)
        {
            obj1.GetComponent<MemoryGameCubeIstorija>().TrackerController();
            obj1 = null;
        }
        openedObject = new List<GameObject>();

        cube.enabled = true;
    }
 
    public void TrackerController()
    {
        tracker = false;
    }
    /// <summary>
    /// Blocks tablica for one second; Invoke finds Tabla by its name string, so renaming that
    /// method breaks the re-enable.
    /// </summary>
    public void TurnOnTable()
    {
        tablica.enabled = false;
        Invoke("Tabla", 1);
    }
    void Tabla()
    {
        tablica.enabled = true;
    }
}
