/*
 * Letter tiles that must be pressed in the order of a six-letter word. Progress is shared across
 * all tiles through the static currentLetter and correctLetters. A correct press advances the
 * position, and a wrong press resets it to 0. After one second it turns back every tile pressed in
 * the attempt and lets them be clicked again. When any tile's Update sees six correct letters, the
 * level finishes and all sibling colliders are disabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SlovaRotation : MonoBehaviour
{
    public string [] testWord;
    /// <summary>
    /// Static and reset in both Awake and Start, so whichever tile initializes last sets the shared
    /// state.
    /// </summary>
    public static int currentLetter = 0;
    bool currentBool = false;
    /// <summary>
    /// Tiles pressed in the current attempt, cleared when they are turned back.
    /// </summary>
    static GameObject[] correctLetters;
    public Level lvl;
    public UnityEvent onCorrect;
    public UnityEvent onMistake;
    /// <summary>
    /// False means this tile accepts a press. It is set true once pressed and false again 0.7
    /// seconds after being turned back.
    /// </summary>
    bool canClick = false;
    bool once = false;

    

    private void Awake()
    {
        currentLetter = 0;
        testWord = new string[6];
        testWord[0] = "M";
        testWord[1] = "O";
        testWord[2] = "Z";
        testWord[3] = "A";
        testWord[4] = "R";
        testWord[5] = "T";
        correctLetters = new GameObject[6];
    }
    // Start is called before the first frame update
    void Start()
    {
        testWord = new string[6];
        testWord[0] = "M";
        testWord[1] = "O";
        testWord[2] = "Z";
        testWord[3] = "A";
        testWord[4] = "R";
        testWord[5] = "T";
        correctLetters = new GameObject[6];
        currentLetter = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // Every tile runs this check. The first to see 6 finishes the level and resets the value
        // to 0, so the others then see 0.
        if(currentLetter == 6)
        {
            lvl.FinishLevel();
            if(!once)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
                once = true;
            }
            foreach(Collider c in transform.parent.GetComponentsInChildren<Collider>())
            {
                c.enabled = false;
            }
            currentLetter = 0;
        }
    }

    public void OppositeBool(string letter)
    {
        if(canClick == false)
        {

        
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        transform.GetChild(2).GetComponent<SpineHelper>().SetSkin(letter);
        transform.GetChild(2).GetComponent<SpineHelper>().StartFromFrame(0);
        transform.GetChild(2).GetComponent<SpineHelper>().SetTimeScale(3);
        transform.GetChild(2).GetComponent<SpineHelper>().SetTimeScaleDelayZero(0.46f);


        
        // Compares against the expected letter at the shared position. For example, after two
        // correct tiles, only testWord[2] advances.
        if(testWord[currentLetter].Equals(letter))
        {

            onCorrect.Invoke();
            correctLetters[currentLetter] = gameObject;
            currentLetter++;
        }
        else
        {
            onMistake.Invoke();
            // The wrong tile is recorded too, so it is turned back along with the correct ones.
            correctLetters[currentLetter] = gameObject;
            
            StartCoroutine(DelayTurnBackAnimation(1));
            currentLetter = 0;
        }
        canClick = true;
        }
    }

    public void Close()
    {
        StartCoroutine(DelayTurnBackAnimation(0));
    }

    void canClickAfter()
    {
        canClick = false;
    }

    void canClickDelay()
    {
        Invoke("canClickAfter",0.7f);
    }

    /// <summary>
    /// All sibling colliders are off during the wait. Each recorded tile then gets its animation
    /// sped up again, a delayed re-enable of clicks, and its entry cleared. Close uses a delay of
    /// 0.
    /// </summary>
    IEnumerator DelayTurnBackAnimation(float sec)
    {
        foreach(Collider c in transform.parent.transform.GetComponentsInChildren<Collider>())
        {
             c.enabled = false;
        }

        yield return new WaitForSeconds(sec);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ERROR);
        for (int i = 0; i < correctLetters.Length; i++)
        {
            if(correctLetters[i] != null)
            {
                Debug.Log("TEST?");
                correctLetters[i].GetComponent<SlovaRotation>().canClickDelay();
                correctLetters[i].transform.GetChild(2).GetComponent<SpineHelper>().SetTimeScale(3);
                correctLetters[i] = null;
            }
        }  

        foreach(Collider c in transform.parent.transform.GetComponentsInChildren<Collider>())
        {
             if(!HintWithAssets.instance.playHint)
             {
                c.enabled = true;
             }
        } 
    }
}
