/*
 * Drives a ball along a fixed path of points. One instance sits on each point, and when Activator
 * is called the ball moves there, but only if that point is next in order. Every instance shares
 * the static counter, which holds the index of the next expected point, and the static finishing
 * flag. A correct arrival advances the counter and changes which point and mistake colliders are
 * enabled. A wrong point resets the ball and the path after half a second, and reaching counter 14
 * finishes the level after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveSphere : MonoBehaviour
{
    public float speed = 5f;
    public GameObject sphere;
    /// <summary>
    /// Set by Activator and cleared on arrival or reset; while it is set, Update acts for this
    /// point every frame.
    /// </summary>
    private bool activator;
    /// <summary>
    /// Shared by every MoveSphere, so when one instance advances it, all the others compare against
    /// the new value.
    /// </summary>
    private static int counter ;
    /// <summary>
    /// Static like counter, and cleared again at the end of Delay.
    /// </summary>
    private static bool finishing;
    private Vector3 startPosition;
    public GameObject[] points;
    public GameObject[] pointsMistake;
    public GameObject door;
    // Start is called before the first frame update
    void Start()
    {
        startPosition = sphere.transform.localPosition;
        // The Start of every instance resets the shared state, so a level entered again begins
        // from the first point.
        counter = 0;
        finishing = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (activator && counter <= 14) {
            // Names are compared rather than objects, so the point objects need distinct names
            // that match their order in points.
            if(gameObject.name.Equals(points[counter].name)) {
                // MoveTowards moves at most speed * deltaTime per frame, for example 5 * 0.02 =
                // 0.1 units. Once within that step it returns the target itself, so the equality
                // check below succeeds on arrival.
                sphere.transform.position = Vector3.MoveTowards(sphere.transform.position, transform.position, speed * Time.deltaTime);
                if (sphere.transform.position == transform.position) {
                    counter++;
                        // The counter is already advanced here, so this enables the collider of
                        // the new next point, and MistakeActive picks the pattern for the new
                        // counter value.
                        points[counter].GetComponent<SphereCollider>().enabled = true;
                    MistakeActive();
                        if (counter > 0) { points[counter - 1].GetComponent<SphereCollider>().enabled = false; }
                    
                  
                        
                    activator = false;
                }
                // This reads counter + 1, so points must hold entries beyond the highest counter
                // this branch reaches.
                points[counter+1].gameObject.GetComponent<SphereCollider>().enabled = true;
            }
            else {
                // A wrong point leaves the ball where it is and schedules a full reset.
                StartCoroutine(WaitTime());
            }

        }
        // Every instance checks the shared counter, and the finishing flag lets only the first of
        // them start Delay.
        if (counter == 14 && !finishing){
            finishing = true;
            StartCoroutine(Delay());
            }
    }
    public void Activator() {
        activator = true;
    }

    /// <summary>
    /// Puts the ball back at its local start and clears the shared counter. Only the first point's
    /// collider is left enabled, so the path must be started over.
    /// </summary>
    IEnumerator WaitTime() {
        yield return new WaitForSeconds(0.5f);
        sphere.transform.localPosition = startPosition;
        activator = false;
        counter=0;
       
        for (int i = 1; i < points.Length; i++) {
             
            points[i].gameObject.GetComponent<SphereCollider>().enabled = false;
        }
        points[0].gameObject.GetComponent<SphereCollider>().enabled = true;
    }
    IEnumerator Delay() {
        yield return new WaitForSeconds(1.3f);
        // Relies on the scene layout: Level sits four parents up from this point and the Animator
        // two parents up.
        gameObject.transform.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
        gameObject.transform.parent.parent.GetComponent<Animator>().SetBool("Front", false);
        yield return new WaitForSeconds(0.5f);
        // The shared state is cleared only after the extra half second, so until then the counter
        // stays at 14 and finishing stays set.
        counter = 0;
        finishing = false;
    }
    /// <summary>
    /// Enables the colliders of the mistake points that apply at the current counter. Update calls
    /// this after advancing the counter, so there it sees 1 to 15; values of 14 and above match no
    /// branch and keep the pattern set for 13. Indices up to 16 are used, so pointsMistake needs at
    /// least 17 entries.
    /// </summary>
    public void MistakeActive()
    {
        // Unlike the other branches, counter 0 does not disable the mistake colliders first; it
        // only adds its own set and re-enables the first point.
        if (counter==0)
        {
            pointsMistake[3].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[5].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[7].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[16].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[10].gameObject.GetComponent<SphereCollider>().enabled = true;
            points[0].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==1)
        {
            // Each later branch first disables every mistake collider, so only the listed ones
            // stay active for that step.
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[3].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[6].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==2)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[0].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[2].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==3)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[1].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[4].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[6].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[9].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[16].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==4)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[1].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[5].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==5)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[0].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[8].gameObject.GetComponent<SphereCollider>().enabled = true;
        }

        if (counter==6)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[1].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[0].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[4].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[6].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[9].gameObject.GetComponent<SphereCollider>().enabled = true;
        }

        if (counter==7)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[5].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[6].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[10].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==8)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[5].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[16].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[10].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[12].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[13].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==9)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[4].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[9].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==10)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[8].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[13].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==11)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;    
            }
            pointsMistake[5].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[8].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[10].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[12].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[16].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==12)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[12].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[9].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
        if (counter==13)
        {
            for (int i = 0; i < pointsMistake.Length; i++)
            {
                pointsMistake[i].gameObject.GetComponent<SphereCollider>().enabled = false;
            }
            pointsMistake[13].gameObject.GetComponent<SphereCollider>().enabled = true;
            pointsMistake[15].gameObject.GetComponent<SphereCollider>().enabled = true;
        }
    }
}
