/*
 * Rotates one of three linked shields by mouse drag. Presed records the angle between the cursor
 * and the shield's right axis, and OnDrag keeps that offset while turning otherTwo[0] by the same
 * amount in the opposite direction and otherTwo[1] in the same direction, scaled by
 * shieldTwoSpeed. On release, static destination flags are copied into firstConnected and
 * secondConnected, and the counter rises twice when both are true. During a hint,
 * OgraniciRotacijuZ makes the shield snap to tacanZ within offset degrees and report to
 * StitHintHelper. ConnectShield swings the shields into line and back, then completes hint step 2.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StitRotation : MonoBehaviour
{

    /// <summary>
    /// These flags are static, so every shield shares them, and the Start of each instance resets
    /// them.
    /// </summary>
    public static bool enterToDestination;
    public static bool enterToDestination2;
    public GameObject counter;


    public bool useTwoTriggers;

    public BoxCollider background;
    private Camera myCam;
    private Vector3 screenPos;
    private Quaternion targetRotation = Quaternion.identity;
    public GameObject[] otherTwo;
    private float angleOffset;
    public float shieldOneSpeed;
    public float shieldTwoSpeed;
    public bool shieldOneLeft;
    public bool shieldTwoLeft;

    public static bool firstConnected;
    public static bool secondConnected;

    public GameObject[] cc;

    public static GameObject mainObj;

    void Start()
    {
        myCam = Camera.main;
        firstConnected = false;
        secondConnected = false;
        enterToDestination = false;
        enterToDestination2 = false;
    }

    private bool correctPlace, correctPlace2;

    void Update()
    {
        if (activator)
        {
            transform.rotation = Quaternion.RotateTowards(transform.rotation, targetRotation, 200f * Time.deltaTime);
            if (transform.rotation == targetRotation)
            {
                activator = false;
            }
        }
    }

    public void PlaySpinSound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
    }

    private void OnMouseDown()
    {
        Presed();
    }

    private void OnMouseUp()
    {
        Relese();
    }

    private bool activator = false;

    private Vector3 mouse_pos;
    public Transform target;
    private Vector3 object_pos;
    private float angle;

    public float tacanZ;
    public float minZ, maxZ;
    public float offset;

    private bool ukljuciHint = false;

    public void OgraniciRotacijuZ()
    {
        udaljenost = Mathf.Abs(transform.eulerAngles.z - tacanZ);
        ukljuciHint = true;
    }

    float udaljenost;
    bool slusajKadKreneDaSePriblizava = false;

    bool once = false;

    public float maxDegreesDelta;


    public void OnDrag()
    {
        // The branch is empty, so drags do nothing while the hint plays at step 2.
        if (HintWithAssets.instance.playHint && HintWithAssets.currentStep == 2) { }
        else
        {
            // once is set when the shield snaps to tacanZ. From then on this shield ignores drags
            // for the life of the component.
            if (!once)
            {
                Vector3 v3 = Input.mousePosition - screenPos;
                // Example: if the press saw the right axis at 30° and the cursor at 90°,
                // angleOffset is -60. Dragging the cursor to 120° then sets z to 60°.
                float angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;
                Vector3 eulerRotation = new Vector3(0, 0, angle + angleOffset);

                if (ukljuciHint)
                {
                    // The gap is a plain difference of 0–360 angles: with tacanZ 10, a current z
                    // of 5 gives 5, but 355 gives 345.
                    float z = Mathf.Abs(transform.eulerAngles.z - tacanZ);

                    if (z < offset)
                    {
                        if (!once)
                        {

                            eulerRotation.z = tacanZ;
                            StitHintHelper.instance.Stit_namesten();
                            once = true;
                        }
                    }
                    udaljenost = z;
                }

                Vector3 diferentzaBeforeRot = transform.eulerAngles - eulerRotation;
                // Only z is wrapped. DeltaAngle returns the old angle minus the new one in the
                // range -180 to 180, so a turn from 350° to 10° gives -20. otherTwo[0] then turns
                // 20° the opposite way, and otherTwo[1] turns 20 × shieldTwoSpeed degrees the same
                // way.
                diferentzaBeforeRot.z = Mathf.DeltaAngle(eulerRotation.z, transform.eulerAngles.z);

                Quaternion.EulerAngles(eulerRotation);

                transform.eulerAngles = eulerRotation;

                otherTwo[0].transform.eulerAngles += diferentzaBeforeRot;
                otherTwo[1].transform.eulerAngles -= diferentzaBeforeRot * shieldTwoSpeed;
            }
        }

        
    }

    public void Presed()
    {
        if (HintWithAssets.instance.playHint && HintWithAssets.currentStep == 2) { }

        else { 
#region unchanged

            screenPos = myCam.WorldToScreenPoint(transform.position);
            Vector3 v3 = Input.mousePosition - screenPos;
            angleOffset = (Mathf.Atan2(transform.right.y, transform.right.x) - Mathf.Atan2(v3.y, v3.x)) * Mathf.Rad2Deg;

            #endregion
        }
    }

    public void Relese()
    {
        if (HintWithAssets.instance.playHint) { }
        else {

#region unchanged
            // The connection flags come from the static destination flags. The other two shields
            // then repeat the copy, so all three write the same values.
            if (enterToDestination)
            {
                firstConnected = true;
            }
            else
            {
                firstConnected = false;
            }

            if (enterToDestination2)
            {
                secondConnected = true;
            }
            else
            {
                secondConnected = false;
            }

            otherTwo[0].GetComponent<StitRotation>().ReleaseOnce();
            otherTwo[1].GetComponent<StitRotation>().ReleaseOnce();

            // Both flags must hold; in that case the counter is raised twice, otherwise it is left
            // unchanged.
            if (firstConnected && secondConnected)
            {
                counter.GetComponent<Counter>().IncriseCounter();
                counter.GetComponent<Counter>().IncriseCounter();
            }

            #endregion
        }

    }

    public void ReleaseOnce()
    {
        // This repeats Relese's flag copy without the counter, so only the shield actually
        // released can raise it.
        if (HintWithAssets.instance.playHint) { }
        else { 
            if (enterToDestination)
        {
            firstConnected = true;
        }
        else
        {
            firstConnected = false;
        }

        if (enterToDestination2)
        {
            secondConnected = true;
        }
        else
        {
            secondConnected = false;
        }
        }
    }

    public void TurnShieldCollidersOff()
    {

        // Lines every shield in cc up with cc[0]'s rotation and disables their colliders, so they
        // stop responding through them.
        var firstQuaternion = cc[0].transform.rotation;
        foreach (GameObject shield in cc)
        {
            shield.transform.rotation = firstQuaternion;
            shield.GetComponent<CircleCollider2D>().enabled = false;
         
        }
        
    }

    #region ADD

    public void SetEnterToDestination(bool b)
    {
        enterToDestination = b;
    }

    public void SetEnterToDestination2(bool b)
    {
        enterToDestination2 = b;
    }

    public void ConnectShield(float delay)
    {
        StartCoroutine(ConnectDelay(delay));
    }

    IEnumerator ConnectDelay(float delay)
    {
        // Touch input stays blocked for the whole animation and is restored only at the end.
        TouchController.interactable = false;

        // The starting rotations are saved first, so the second loop can return each shield to
        // where it began.
        var firstQuaternion = cc[0].transform.rotation;
        var secondQuaternion = cc[1].transform.rotation;
        var thirdQuaternion = cc[2].transform.rotation;

        background.enabled = false;
        foreach (GameObject shield in cc)
        {
            shield.GetComponent<CircleCollider2D>().enabled = false;
        }
        // RotateTowards moves at most maxDegreesDelta per frame, so a 90° gap with a value of 3
        // takes 30 frames. maxDegreesDelta must be positive, or these loops never end.
        while (cc[1].transform.rotation != firstQuaternion || cc[2].transform.rotation != firstQuaternion)
        {
            cc[1].transform.rotation = Quaternion.RotateTowards(cc[1].transform.rotation, firstQuaternion, maxDegreesDelta);
            cc[2].transform.rotation = Quaternion.RotateTowards(cc[2].transform.rotation, firstQuaternion, maxDegreesDelta);
            yield return null;
        }

        yield return new WaitForSeconds(delay);

        while (cc[0].transform.rotation != firstQuaternion || cc[1].transform.rotation != secondQuaternion || cc[2].transform.rotation != thirdQuaternion)
        {
            cc[0].transform.rotation = Quaternion.RotateTowards(cc[0].transform.rotation, firstQuaternion, maxDegreesDelta);
            cc[1].transform.rotation = Quaternion.RotateTowards(cc[1].transform.rotation, secondQuaternion, maxDegreesDelta);
            cc[2].transform.rotation = Quaternion.RotateTowards(cc[2].transform.rotation, thirdQuaternion, maxDegreesDelta);
            yield return null;
        }

        foreach (GameObject shield in cc)
        {
            shield.GetComponent<CircleCollider2D>().enabled = true;
        }
        background.enabled = true;

        // The hint button is re-enabled and step 2 is marked done before touch input returns.
        LevelController.instance.useHintBtn.interactable = true;

        HintWithAssets.instance.SetStepDone(2);
        TouchController.interactable = true;
    }
#endregion
}
