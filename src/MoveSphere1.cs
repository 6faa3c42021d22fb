/*
 * Moves a ball along a path of points, with one instance on each point and a static counter shared
 * by all of them. Calling Activator sends the ball toward that point, and reaching the expected
 * point advances the counter. It also raises UnityEvents, plays sounds and updates the
 * HintWithAssets steps. A wrong point resets the ball after half a second, hint mode stops the
 * colliders from advancing, and counter 14 finishes the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class MoveSphere1 : MonoBehaviour
{
    public UnityEvent onMistake;
    public UnityEvent onMove;
    public float speed = 1f;
    public GameObject startPoint;
    public GameObject sphere;
    private bool activator;
    private static int counter;
    private Vector3 startPosition;
    public GameObject[] points;
    public GameObject[] pointsMistake;
    public bool mainCounter;
    /// <summary>
    /// Static, so entering hint mode through any instance affects every point until Awake clears
    /// it.
    /// </summary>
    private static bool hintMode;
    void Awake()
    {
        counter = 0;
        hintMode = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        
        startPosition = sphere.transform.localPosition;
        counter = 0;

    }

    // Update is called once per frame
    void Update()
    {
        if (activator && counter <= 14) {
            // The ball moves toward this point before the point is checked, so on a wrong point it
            // travels for half a second before WaitTime resets it.
            sphere.transform.position = Vector3.MoveTowards(sphere.transform.position, transform.position, speed * Time.deltaTime);


            if (gameObject==points[counter])
            {
                if (sphere.transform.position == transform.position)
                {
                    counter++;
                    if (!hintMode)
                    {
                        points[counter].GetComponent<SphereCollider>().enabled = true;
                        MistakeActive();
                    }
                    activator = false;
                }
            }
            else
            {
                StartCoroutine(WaitTime());
            }




        }
        // Clearing the shared counter in the same frame means only the first instance to see 14
        // starts Delay.
        if (counter == 14)
        {
            StartCoroutine(Delay());
            counter = 0;
        }
    }
    public void Activator() {
        activator = true;
        // onMove and the sound fire on every call, even while the ball is already moving.
        onMove.Invoke();
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MOVING_BALL_COMPAS);
    }

    public void ResetartAndStartHintMode() {
        hintMode = true;
        sphere.GetComponent<ObjectClickEvents>().DisableDrag();
        DeactivateOtherClickEvents();
        sphere.transform.localPosition = startPosition;
        activator = false;
        counter=0;
       
        
    }
    /// <summary>
    /// Searches from the parent, so the parent itself and all sibling points are included. Only
    /// this object's listeners 0 to 2 stay active.
    /// </summary>
    public void DeactivateOtherClickEvents() {
        ObjectClickEvents[] objectClickEventsList = transform.parent.GetComponentsInChildren<ObjectClickEvents>();
        foreach (ObjectClickEvents objectClickEvent in objectClickEventsList)
        {
            if (objectClickEvent.gameObject != gameObject)
            {
                objectClickEvent.DisableAll();
            }
            else
            {
                objectClickEvent.ActivateListenerOnClick(0);
                 objectClickEvent.ActivateListenerOnClick(1);
                  objectClickEvent.ActivateListenerOnClick(2);
                 
            }
        }
    }
    IEnumerator WaitTime() {
        yield return new WaitForSeconds(0.5f);
        sphere.transform.localPosition = startPosition;
        HintWithAssets.instance.SetStepsNotDone(2);
        HintWithAssets.instance.SetStepDone(0);
        startPoint.GetComponent<MoveSphere1>().MistakeActive();
        // Several WaitTime coroutines can finish after one mistake. The first one clears
        // activator, so the error sound and onMistake fire only once.
        if (activator)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
            onMistake.Invoke();
        }
        activator = false;
        counter = 0;
    }
    IEnumerator Delay() {
        counter = 0;
        yield return new WaitForSeconds(1.3f);
        gameObject.transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
        gameObject.transform.parent.parent.GetComponent<Animator>().SetBool("Front",false);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
    /// <summary>
    /// Disables every sphere collider under the parent except the ball's, then enables this point's
    /// mistake targets. The first eight targets are handed to the ball's MoveBall fields, so
    /// pointsMistake needs at least eight entries; null entries are skipped when enabling but are
    /// still assigned.
    /// </summary>
    public void MistakeActive() {

        SphereCollider[] sphereColiderList = transform.parent.GetComponentsInChildren<SphereCollider>();
        foreach (SphereCollider sphereCollider in sphereColiderList)
        {
            if (sphereCollider.gameObject != sphere)
            {
                sphereCollider.enabled = false;
            }
        }
        foreach (GameObject child in pointsMistake)
        {
            if (child != null)
                child.GetComponent<Collider>().enabled = true;
        }
        sphere.GetComponent<MoveBall>().gore = pointsMistake[0];
        sphere.GetComponent<MoveBall>().goreDesno = pointsMistake[1];
        sphere.GetComponent<MoveBall>().desno = pointsMistake[2];
        sphere.GetComponent<MoveBall>().desnoDole = pointsMistake[3];
        sphere.GetComponent<MoveBall>().dole = pointsMistake[4];
        sphere.GetComponent<MoveBall>().doleLevo = pointsMistake[5];
        sphere.GetComponent<MoveBall>().levo = pointsMistake[6];
        sphere.GetComponent<MoveBall>().levoGore = pointsMistake[7];
    }
}
