/*
 * Spawns ball prefabs in turn as children at a random x, one every ballEverySec seconds. It counts
 * caught wanted balls in the static collected and shows how many remain on an eight-segment
 * display. When all are caught, it finishes the parent Level. The static startBalls is shared with
 * BoxController, which sets it before calling StartBallsSpowning; Restart clears it to end the
 * spawn loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BallsSpown : MonoBehaviour {

    public static bool startBalls;

    public GameObject zvezdica;

    public int numOfWantedBall;

    public GameObject[] ballsPrefabs;

    public float ballEverySec;

    /// <summary>
    /// Static, so BallFalling can read it when choosing which box slot to show.
    /// </summary>
    public static int collected;

    public static float minX;
    public static float maxX;

    public GameObject displayNumber;

    /// <summary>
    /// Cycles through 0 to ballsPrefabs.Length - 1.
    /// </summary>
    int ballIndex;

    Coroutine coroutine;

    // Use this for initialization
    void Start () {
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(numOfWantedBall);
        startBalls = false;
        collected = 0;
        minX = -3.0f;
        maxX = 2.5f;
        
    }

    public void StartBallsSpowning()
    {
        // Stopping the previous loop keeps only one spawn coroutine running.
        if (coroutine != null)
            StopCoroutine(coroutine);

        startBalls = true;
        coroutine = StartCoroutine(Spown());
    }

    IEnumerator Spown()
    {
        // Because ballIndex wraps to 0, the bound matters only when it is at most Length. With 3
        // prefabs and numOfWantedBall 1, the bound is 2, so indices 0 and 1 spawn and the loop
        // ends. Otherwise the loop runs until startBalls is cleared.
        while (startBalls && ballIndex < (ballsPrefabs.Length * numOfWantedBall) - 1)
        {
            var g = Instantiate(ballsPrefabs[ballIndex], transform);
            g.transform.localPosition = new Vector3(Random.Range(minX, maxX), 0.0f, 0.0f);

            ballIndex += 1;
            if (ballIndex == ballsPrefabs.Length)
                ballIndex = 0;
            yield return new WaitForSeconds(ballEverySec);
        }
    }

    public void DestroyAllBalls()
    {
        for (int i = 0; i < transform.childCount; i += 1)
        {
            // Unity defers Destroy to the end of the frame, so childCount and the indices stay
            // stable during the loop.
            Destroy(transform.GetChild(i).gameObject);
        }
        ballIndex = 0;
    }

    public void BallCollected()
    {
        collected += 1;
        // For example, with numOfWantedBall 3, the first catch shows 2.
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(numOfWantedBall - collected);
        if (collected == numOfWantedBall)
        {
            transform.parent.GetComponent<Level>().FinishLevel();
            collected = 0;
            startBalls = false;
            StopCoroutine(coroutine);

            Invoke("delay", 0.2f);

            // Disabling the box collider stops any later ball from triggering it.
            GameObject.FindGameObjectWithTag("box7.4").GetComponent<Collider>().enabled = false;
            gameObject.SetActive(false);
        }
    }

    void delay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }

    /// <summary>
    /// Does not stop the coroutine directly. The loop exits at its next condition check, after the
    /// current wait.
    /// </summary>
    public void Restart()
    {
        collected = 0;
        displayNumber.GetComponent<DisplayNumber8Segments>().SetNumber(numOfWantedBall);
        DestroyAllBalls();
        startBalls = false;
    }

    public void SetZvezdica(GameObject z)
    {
        zvezdica = z;
    }
}
