/*
 * Tracks five found differences in a spot-the-difference game through the static flags dot1 to
 * dot5, which setDot1 to setDot5 set. Each setter also raises onRightOne and plays a combine sound
 * the first time it is called on that instance. Because the flags are static, every instance sees
 * the same values, but only an instance with mainChecker set acts on them. When all five are true,
 * Update raises onFinish, starts SolveMiniGame and clears the flags, so the finish fires once.
 * SolveMiniGame blocks touch input, waits two seconds, plays the achievement sound, closes the
 * opened object and finishes the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class ClickedDifference : MonoBehaviour {

    public UnityEvent onRightOne;
    public ChangePositionsDeley efekat1;
    public ChangePositionsDeley efekat2;
    public GameObject level;
    public bool mainChecker;
    private List<Vector3> pozicijeZaEfekte;

	// Use this for initialization
	void Start () {
        // Copies the first offset positions of the two effects in alternating order: efekat1[0],
        // efekat2[0], efekat1[1], efekat2[1], efekat1[2]. This needs at least three entries in
        // efekat1.offsetPositions and two in efekat2.offsetPositions.
        pozicijeZaEfekte = new List<Vector3>();

        pozicijeZaEfekte.Add(efekat1.offsetPositions[0]);
        pozicijeZaEfekte.Add(efekat2.offsetPositions[0]);
        pozicijeZaEfekte.Add(efekat1.offsetPositions[1]);
        pozicijeZaEfekte.Add(efekat2.offsetPositions[1]);
        pozicijeZaEfekte.Add(efekat1.offsetPositions[2]);
    }
	
	// Update is called once per frame
	void Update () {
        if(mainChecker && dot1 && dot2 && dot3 && dot4 && dot5)
        {
            onFinish.Invoke();
           
            StartCoroutine(SolveMiniGame());
           
            dot1 = false;
            dot2 = false;
            dot3 = false;
            dot4 = false;
            dot5 = false;
        }
	}


    IEnumerator SolveMiniGame()
    {
        TouchController.interactable = false;
        // The collider on the first child of the effects' parent is turned off before the wait, so
        // it cannot be clicked during the two seconds.
        efekat1.transform.parent.GetChild(0).GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(2);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        BackgroundController.instance.CloseOpenedObject();
        level.GetComponent<Level>().FinishLevel();
        // Touch input comes back only after the level has been finished.
        TouchController.interactable = true;
    }

    //prvi objekti
    public static bool[] dots;
    public static bool dot1, dot2, dot3, dot4, dot5;
    

    public void setDot1(bool b)
    {
        dot1 = b;
        onRightOne.Invoke();
        // cross1 to cross5 belong to the instance and are not cleared here, so each sound plays
        // once per instance even if the same flag is set again.
        if (!cross1)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            cross1 = true;
        }
    }
    public void setDot2(bool b)
    {
        dot2 = b;
        onRightOne.Invoke();
        if (!cross2)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            cross2 = true;
        }
    }
    public void setDot3(bool b)
    {
        dot3 = b;
        onRightOne.Invoke();
        if (!cross3)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            cross3 = true;
        }
    }
    public void setDot4(bool b)
    {
        dot4 = b;
        onRightOne.Invoke();
        if (!cross4)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            cross4 = true;
        }
    }
    public void setDot5(bool b)
    {
        dot5 = b;
        onRightOne.Invoke();
        if (!cross5)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.COMBINE_ITEMS);
            cross5 = true;
        }
    }

    private void RasporediPoEfektima()
    {
        int i = 0;
        for (int j = 0; j < pozicijeZaEfekte.Count; j++)
        {
            if (pozicijeZaEfekte[j].x != 1000)
            {
                if (i == 0)
                {
                    efekat1.offsetPositions[0] = pozicijeZaEfekte[j];
                }
                else if (i == 1)
                {
                    efekat2.offsetPositions[0] = pozicijeZaEfekte[j];
                }
                else if (i == 2)
                {
                    efekat1.offsetPositions[1] = pozicijeZaEfekte[j];
                }
                else if (i == 3)
                {
                    efekat2.offsetPositions[1] = pozicijeZaEfekte[j];
                }
                else if (i == 4)
                {
                    efekat1.offsetPositions[2] = pozicijeZaEfekte[j];
                }

                i++;
            }

        }
    }

    private bool cross1, cross2, cross3, cross4, cross5;
    public UnityEvent onFinish;
    public GameObject board;
}
