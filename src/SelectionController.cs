/*
 * Holds the puzzle state that MatchPair tiles share through the static Instance, which is assigned
 * in Start. It tracks the selected tile and the number of connected pairs. It fires onFirstCorrect
 * on the first pair, onAllCorrect when connectedPairs equals numOfPairs, and onMistake on a reset.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectionController : MonoBehaviour {

    public static SelectionController Instance;

    public UnityEvent onAllCorrect;
    public UnityEvent onMistake;
    public UnityEvent onFirstCorrect;

    public int numOfPairs;

    [HideInInspector] public GameObject firstSelected;

    [HideInInspector] public int connectedPairs;

    [HideInInspector] public GameObject[] pieces;

    private void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Undoes a pending selection and marks its hint step not done.
    /// </summary>
    public void DeactivateFirstSelected()
    {

        if (firstSelected != null)
        {
            firstSelected.GetComponent<MatchPair>().ToOldSprite();
            HintWithAssets.instance.SetStepNotDone(firstSelected.GetComponent<MatchPair>().IDstep);
            firstSelected = null;
        }
    }

    public void Mistake()
    {
        connectedPairs = 0;
        firstSelected = null;
        // FindGameObjectsWithTag returns only active objects, so inactive tiles keep their colour
        // and collider state.
        pieces = GameObject.FindGameObjectsWithTag("pair");
        foreach (GameObject p in pieces)
        {
            p.GetComponent<MatchPair>().ToOldSprite();
            p.GetComponent<BoxCollider>().enabled = true;
        }
        onMistake.Invoke();
    }

    public void UpdateController()
    {
        connectedPairs += 1;
        if (connectedPairs == 1)
        {
            onFirstCorrect.Invoke();
        }
        firstSelected = null;

        // For example, with numOfPairs 4, the fourth call fires onAllCorrect, and the achievement
        // sound follows 0.4 seconds later.
        if (connectedPairs == numOfPairs)
        {
            onAllCorrect.Invoke();
            Invoke("PlayAchievementSound", 0.4f);
        }
    }

    void PlayAchievementSound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
}
