using UnityEngine;
using UnityEngine.Events;
/// <summary>
/// Plays the first unfinished hint in HintsBool, then steps through its event list one click at a
/// time.
/// </summary>
public class HintTest : MonoBehaviour
{
    public BackgroundController bc; //pomocu mene se pita da li je nesto otvoreno
    public GameObject openObject; //objekat koji je zatvoren a mora da se otvori

    public bool[] HintsBool;

    public UnityEvent[] Hints;

    public UnityEvent[] Steps;
    public UnityEvent[] Steps2;
    public UnityEvent[] Steps3;
    public UnityEvent[] Steps4;
    public UnityEvent[] Steps5;

    int countNumber;
    int HintNumber;
    int stepCount;//redni broj koraka u steps

    [HideInInspector]
    public bool playingHint;

    void Start()
    {
        stepCount = 0;
        playingHint = false;
    }

    public void HintDone(int index)
    {
        HintsBool[index] = true;
    }

    /// <summary>
    /// Counts the leading done hints, so hints are taken strictly in order; a later done flag past
    /// an undone one is ignored. Five or more done hints play nothing.
    /// </summary>
    public void CheckHintToPlay()
    {
        if (playingHint == false)
        {
            countNumber = 0;

            foreach (var item in HintsBool)
            {
                if (item == false)
                    break;
                countNumber++;
            }

            switch (countNumber)
            {
                case 0:
                    playingHint = true;
                    Hints[countNumber].Invoke();
                    break;

                case 1:
                    playingHint = true;
                    Hints[countNumber].Invoke();
                    break;
                case 2:
                    playingHint = true;
                    Hints[countNumber].Invoke();
                    break;

                case 3:
                    playingHint = true;
                    Hints[countNumber].Invoke();
                    break;

                case 4:
                    playingHint = true;
                    Hints[countNumber].Invoke();
                    break;
                default: break;
            }
        }
    }

    public void PlaySteps()
    {
        //redom idu pozivanja funkcija u steps[]
        stepCount = 0;

        //prvo proveri da li je nesto unutar bc otvoreno, ako je zatvori
        //ako je openObject otvoreno ne zatvaraj
        //ne treba ispitivati koji je broj hinta, jer ovde su samo pozivi igara koji se ponavljaju
        if (bc != null && bc.opened != null && bc.opened == openObject)
        {
            // Step 0 of each list is taken to close the object that is open; when the required
            // object is already open it is skipped.
            stepCount = 1; //preskoci zatvaranje otvorenog u bc
        }
        else if (bc != null && bc.opened != null && bc.opened != openObject)
        {
            bc.CloseOpenedObject();
        }



        // countNumber comes from the last CheckHintToPlay, so that call must come first.
        if (countNumber == 0)
            Steps[stepCount].Invoke();
        else if (countNumber == 1)
            Steps2[stepCount].Invoke();
        else if (countNumber == 2)
            Steps3[stepCount].Invoke();
        else if (countNumber == 3)
            Steps4[stepCount].Invoke();
        else if (countNumber == 4)
            Steps5[stepCount].Invoke();
    }

    //instance na klik za sledeci korak
    public void NextStep()
    {
        // Past the end of the current list nothing is invoked; StopHint must still be called to
        // allow the next hint.
        if (playingHint)
        {
            stepCount++;
            if (Steps.Length > stepCount && countNumber == 0)
                Steps[stepCount].Invoke();
            else if (Steps2.Length > stepCount && countNumber == 1)
                Steps2[stepCount].Invoke();
            else if (Steps3.Length > stepCount && countNumber == 2)
                Steps3[stepCount].Invoke();
            else if (Steps4.Length > stepCount && countNumber == 3)
                Steps4[stepCount].Invoke();
            else if (Steps5.Length > stepCount && countNumber == 4)
                Steps5[stepCount].Invoke();
        }
    }

    public void StopHint()
    {
        playingHint = false;
    }
}
