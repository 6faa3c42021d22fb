/*
 * Manages a single ball in a tilt mini-game. Enabling the object spawns the ball after one second,
 * the restart methods swap in a fresh instance, and Gol finishes the level. Close removes the
 * ball. Gol and Close both turn the parent's Animator away from the front and deactivate this
 * object one second later. The close flag keeps a pending spawn from placing a ball after Close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TerenController : MonoBehaviour
{
    public UnityEvent onGoal;
    public UnityEvent onLose;

    public GameObject ballPrefab;
    GameObject ballInstance;

    /// <summary>
    /// Set by Close; cleared by DeactiveAfter and by every restart.
    /// </summary>
    bool close;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        StartCoroutine(InstantiateBall());
    }

    IEnumerator InstantiateBall()
    {
        yield return new WaitForSeconds(1);
        // Checked after the wait, so a Close during that second prevents the spawn.
        if (!close)
        {
            ballInstance = Instantiate(ballPrefab, transform);
            // Every spawned ball gets this fixed name in place of the default clone suffix.
            ballInstance.name = "LopticaClone";
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Re-enables the hint button only while the level's door is still closed.
    /// </summary>
    public void CheckInteractable()
    {
        if (!Level.doorOpened)
        {
            HintWithAssets.instance.SetHintBtnInteractive(true);    
        }
    }

    /// <summary>
    /// RestartMiniGame, RestartMiniGame2 and JustRestart run the same steps: play the sound, clear
    /// close and replace the ball.
    /// </summary>
    public void RestartMiniGame()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MARBLE_IN_THE_HOLE);
        close = false;
        // Destroy takes effect at the end of the frame, so the old and new ball coexist until
        // then.
        Destroy(ballInstance);
        ballInstance = Instantiate(ballPrefab, this.transform);
        ballInstance.name = "LopticaClone";
    }

    public void RestartMiniGame2()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MARBLE_IN_THE_HOLE);
        close = false;
        Destroy(ballInstance);
        ballInstance = Instantiate(ballPrefab, this.transform);
        ballInstance.name = "LopticaClone";
    }

    public void JustRestart()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MARBLE_IN_THE_HOLE);
        close = false;
        Destroy(ballInstance);
        ballInstance = Instantiate(ballPrefab, this.transform);
        ballInstance.name = "LopticaClone";
    }

    public void Gol()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        onGoal.Invoke();
        StartCoroutine(GolDelay());
    }
    
    IEnumerator GolDelay()
    {
        yield return new WaitForSeconds(1.3f);
        transform.parent.GetComponent<Animator>().SetBool("Front", false);
        // Looks up the Level three parents up, so this hierarchy depth must stay fixed.
        transform.parent.parent.parent.GetComponent<Level>().FinishLevel();
        // DeactiveAfter adds another second, so this object hides about 2.3 s after the goal.
        StartCoroutine(DeactiveAfter());
    }

    public void Close()
    {
        close = true;
        Destroy(ballInstance);
        transform.parent.GetComponent<Animator>().SetBool("Front", false);
        StartCoroutine(DeactiveAfter());
    }

    IEnumerator DeactiveAfter()
    {
        yield return new WaitForSeconds(1);
        close = false;
        // Deactivating here means the next enable spawns a new ball through OnEnable.
        transform.gameObject.SetActive(false);
    }
}
