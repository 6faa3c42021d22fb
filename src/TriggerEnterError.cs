/*
 * Checks drops against an ordered list. Triggers record whether the overlapping object is the
 * entry of correctObjects at the shared index. On mouse release, a wrong object plays the error
 * sound and the expected one advances the index; leaving the trigger clears both flags. The static
 * index is shared by all instances and reset by each Start.
 */
using UnityEngine;

public class TriggerEnterError : MonoBehaviour
{
    public GameObject[] correctObjects;
    private bool wrongObjEntered;
    private bool correctObjEntered;

    public static int correctObjectIndex;

    void Start()
    {
        correctObjectIndex = 0;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            if (wrongObjEntered && !correctObjEntered)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
                wrongObjEntered = false;
                correctObjEntered = false;
            }
            else if (!wrongObjEntered && correctObjEntered)
            {
                correctObjectIndex++;
                wrongObjEntered = false;
                correctObjEntered = false;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Once the index reaches the array length, this lookup throws.
        if (other.gameObject != correctObjects[correctObjectIndex])
        {
            wrongObjEntered = true;
            correctObjEntered = false;
        }
        else
        {
            wrongObjEntered = false;
            correctObjEntered = true;
        }
    }

    private bool checkMouseUp = true;

    public void CheckMouseUp(bool b)
    {
        checkMouseUp = b;
    }

    private void OnTriggerExit(Collider other)
    {
        wrongObjEntered = false;
        correctObjEntered = false;
    }
}
