/*
 * Runs a two-stage hint for three rotating shields. UkljuciHint resets all three shields to fixed
 * angles and turns off the first persistent drag listener on stitSrednji and stitVeliki. It then
 * starts the pointer for the smallest shield and tells stitMali's StitRotation to snap when it
 * nears its target. Each Stit_namesten report advances hintNum. From 1, the hint moves to
 * stitSrednji and its drag listener is re-enabled; from 2, the pointers are hidden and hint step 3
 * is marked done.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StitHintHelper : MonoBehaviour
{
    public GameObject stitVeliki;
    public GameObject stitSrednji;
    public GameObject stitMali;
    public PointerRotate pointerZaVeliki;
    public PointerRotate pointerZaSrednji;
    public PointerRotate pointerZaNajmanji;

    public static StitHintHelper instance;

    void Awake(){ 
        instance = this;
    }

    Quaternion velikiStartRot, srednjiStartRot, maliStartRot;

    void Start()
    {
        velikiStartRot = stitVeliki.transform.localRotation;
        srednjiStartRot = stitSrednji.transform.localRotation;
        maliStartRot = stitMali.transform.localRotation;
    }

    public void UkljuciHint()
    {
        // hintNum must be set before a shield reports being placed, because Stit_namesten ignores
        // any value other than 1 or 2.
        hintNum = 1;
        VratiStitoveNaPocetnuRotaciju();

        // Index 0 is the first listener wired in the inspector. Off stops it being called, and the
        // RuntimeOnly call in stage two lets it run again in play mode.
        stitSrednji.GetComponent<ObjectClickEvents>().onDrag.SetPersistentListenerState(0, UnityEventCallState.Off);
        stitVeliki.GetComponent<ObjectClickEvents>().onDrag.SetPersistentListenerState(0, UnityEventCallState.Off);

        UkljuciPointerZaNajmanji();
        stitMali.GetComponent<Collider2D>().enabled = true;
        // OgraniciRotacijuZ must run after the reset above, because it measures the distance from
        // the angle just set.
        stitMali.GetComponent<StitRotation>().OgraniciRotacijuZ();
    }

    // kada se srednji namesti ukljuci se i pointer za srednji stit,
    void UkljuciHintStit_2()
    {
        pointerZaNajmanji.gameObject.SetActive(false);
        // Setting hintNum to 2 makes the next Stit_namesten call finish the hint instead of
        // restarting this stage.
        hintNum = 2;

        stitVeliki.GetComponent<ObjectClickEvents>().onDrag.SetPersistentListenerState(0, UnityEventCallState.Off);
        stitSrednji.GetComponent<ObjectClickEvents>().onDrag.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
        UkljuciPointerZaSrednji();
        stitSrednji.GetComponent<Collider2D>().enabled = true;
        stitSrednji.GetComponent<StitRotation>().OgraniciRotacijuZ();
        pointerZaSrednji.gameObject.SetActive(true);
    }

    public void Zavrsio()
    {
        Debug.Log("TEST");
        pointerZaNajmanji.gameObject.SetActive(false);
        pointerZaSrednji.gameObject.SetActive(false);

        // Marks hint step 3 as done, which ends this hint sequence.
        HintWithAssets.instance.SetStepDone(3);
    }

    int hintNum = 0;

    public void Stit_namesten()
    {
        if(hintNum == 1)
        {
            Debug.Log("_____ veliki stit namesten");
            UkljuciHintStit_2();
        }         
        else if(hintNum == 2)
        {
            Debug.Log("_____ srednji stit namesten");
            Zavrsio();
        }
    }

    public void VratiStitoveNaPocetnuRotaciju()
    {
        // These set world angles rather than the local rotations saved in Start; they define the
        // hint's starting layout.
        stitVeliki.transform.eulerAngles = new Vector3(0, 0, 30);
        stitSrednji.transform.eulerAngles = new Vector3(0, 0, 90.647f);
        stitMali.transform.eulerAngles = new Vector3(0, 0, -216.938f);
    }
    
    private void UkljuciPointerZaVeliki()
    {
        pointerZaVeliki.SetOpositeDirection(false);
        pointerZaVeliki.RepeatAnim(1);
    }

    private void UkljuciPointerZaSrednji()
    {
        pointerZaSrednji.SetOpositeDirection(true);
        pointerZaSrednji.RepeatAnim(1);
    }

    private void UkljuciPointerZaNajmanji()
    {
        pointerZaNajmanji.SetOpositeDirection(false);
        pointerZaNajmanji.RepeatAnim(1);
    }

}
