/*
 * Drives collider and animation timing for a board of MemoryGameCube objects. ShowAndHide flips
 * every unlocked cube face-up and back after 3.5 seconds, with input off while the cards show. The
 * TurnColliders pair shuts input off for one second and then restores part of it. hintPlay is
 * shared: once TurnHintPlayOn sets it, a reveal leaves the cube colliders and the background
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BlocksIstorija : MonoBehaviour {
    
    public UnityEvent onAllRotate;

    public bool hintPlay = false;
    public BoxCollider[] colliders;

    bool test;

    public BoxCollider background;
    public BoxCollider tabla;

    public void TurnHintPlayOn() {
        hintPlay = true;
    }

    public void EnableButtons() {
        // GetComponentsInChildren includes this object's own BoxCollider and by default skips
        // inactive children.
        foreach (BoxCollider col in gameObject.transform.GetComponentsInChildren<BoxCollider>())
            col.enabled = true;
    }
    public void DisableButtons() {
        foreach (BoxCollider col in gameObject.transform.GetComponentsInChildren<BoxCollider>())
            col.enabled = false;

        // The loop above also turned off this object's own collider, so it is switched back on
        // here and only the children stay disabled.
        gameObject.GetComponent<BoxCollider>().enabled = true;

    }


    public void ShowAndHide() {

        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        onAllRotate.Invoke();
        StartCoroutine(ShowHideDelay());
    }
    IEnumerator ShowHideDelay() {
        background.enabled = false;
        // Cubes are found by tag on every call, so every active cube in the scene is affected,
        // whether or not it sits under this object.
        GameObject[] niz = GameObject.FindGameObjectsWithTag("MemoryGameCube");
        foreach (GameObject obj in niz)
            obj.GetComponent<Collider>().enabled = false;
        for (int i = 0; i < niz.Length; i++) {
            // An empty locked string marks a cube still in play; locked cubes skip both animations
            // and keep their current face.
            if (niz[i].GetComponent<MemoryGameCubeIstorija>().locked == "") {
                niz[i].GetComponent<Animator>().Play("MemoryGameCube");
            }
        }

        yield return new WaitForSeconds(3.5f);

        for (int i = 0; i < niz.Length; i++) {
            if (niz[i].GetComponent<MemoryGameCubeIstorija>().locked == "") {
                niz[i].GetComponent<Animator>().Play("MemoryGameCubeBack");
            }
        }
         // With hintPlay set, the cube colliders stay off after the reveal.
         foreach (GameObject obj in niz)
            if (!hintPlay)
                obj.GetComponent<Collider>().enabled = true;

        // Background clicks return 0.7 s after the cube colliders, 4.2 s after the reveal starts.
        yield return new WaitForSeconds(0.7f);
        if(!hintPlay)
            background.enabled = true;

    }
    public void TurnCollidersOn() {
        background.enabled = false;
        // tabla is switched off here, and TurnColOn does not turn it back on.
        tabla.enabled = false; ;
        foreach (BoxCollider col in colliders)
            col.enabled = false;
        // Invoke finds the method by name, so TurnColOn must keep that exact name.
        Invoke("TurnColOn", 1);
    }
    void TurnColOn()
    {
        background.enabled = true;
        foreach (BoxCollider col in colliders)
        {
            // A collider stays off while its first child is active; GetChild(0) throws if the
            // object has no children.
            if (col.gameObject.transform.GetChild(0).gameObject.activeSelf)
            {
                col.enabled = false;
            }
            else
            {
                col.enabled = true;
            }
        }
    }

    public void TurnCollidersOff()
    {
        tabla.enabled = false;
        background.enabled = false;
        foreach (BoxCollider col in colliders)
            col.enabled = false;
        // After the delay only tabla and background come back; the colliders in the array stay
        // disabled.
        Invoke("TurnColOff", 1);
    }
    void TurnColOff()
    {
        tabla.enabled = true;
        background.enabled = true;
    }
}
