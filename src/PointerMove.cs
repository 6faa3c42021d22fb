/*
 * Moves a pointer sprite back and forth between StartPosition and Destination while fading it. It
 * uses the first child's SpriteRenderer when there is a child and its own otherwise. Each enable
 * resets alpha to zero, starts a fade in and runs ReturnDelay, which holds the pointer still for
 * 0.8 seconds while swapping sr1 and sr2. Update then steps position by speed per frame, reverses
 * at either end and applies the FadeIn and FadeOut flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointerMove : MonoBehaviour
{
    public Transform StartPosition;
    public Transform Destination;
    public float speed = 0.07f;
    public float lessSpeedMultiply;
    public Sprite sr1;
    public Sprite sr2;

    float rightSpeed;
    bool FadeIn;
    bool FadeOut;
    public float FadeSpeed;
    Transform currentDestination;
    float startSpeed;

    void Start()
    {
        if (transform.childCount != 0)
        {
            var temp = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = temp;
        }
        else
        {
            var temp = GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            GetComponent<SpriteRenderer>().color = temp;
        }
        // Overrides any inspector value; at 0.033 per frame a fade from zero reaches full alpha in
        // 31 frames.
        FadeSpeed = 0.033f;
        FadeIn = true;
    }

    void OnEnable()
    {

        if (transform.childCount != 0)
        {
            var temp = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = temp;
        }
        else
        {
            var temp = GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            GetComponent<SpriteRenderer>().color = temp;
        }
        FadeIn = true;
        // Remembers the configured speed before ReturnDelay zeroes it, so both ends of the path
        // and OnDisable can restore it.
        startSpeed = speed;
        StartCoroutine(ReturnDelay());
    }

    void OnDisable()
    {
        // Deactivation stops the ReturnDelay coroutine, so without this the pointer could keep
        // speed zero after the pause was cut short.
        speed = startSpeed;
    }

    IEnumerator ReturnDelay()
    {
        rightSpeed = speed;
        speed = 0;
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr1;
        // Runs after both 0.4 second waits, putting sr1 back 0.2 seconds after the pointer starts
        // moving.
        Invoke("ReturnSprite", 1f);
        yield return new WaitForSeconds(0.4f);
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr2;
        yield return new WaitForSeconds(0.4f);
        speed = rightSpeed;
        currentDestination = Destination;
    }

    private void ReturnSprite()
    {
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr1;
    }

    void Update()
    {
        if (currentDestination != null)
        {
            // speed is a distance per frame, not scaled by deltaTime; MoveTowards never
            // overshoots, so the exact position checks below are reached.
            transform.position = Vector3.MoveTowards(transform.position, currentDestination.position, speed);
        }
        if (transform.position == StartPosition.position)
        {
            currentDestination = Destination;
            // Keeps the zero speed of the ReturnDelay pause instead of restoring it early.
            if (speed != 0)
                speed = startSpeed;
        }
        else if (transform.position == Destination.position)
        {
            // The return leg can be slower: startSpeed 0.07 with lessSpeedMultiply 0.5 gives 0.035
            // per frame; zero means no change.
            speed = lessSpeedMultiply != 0 ? startSpeed * lessSpeedMultiply : startSpeed;
            currentDestination = StartPosition;
        }
        if (FadeIn)
        {
            if (transform.childCount != 0)
            {
                var temp = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
                temp.a += FadeSpeed;
                transform.GetChild(0).GetComponent<SpriteRenderer>().color = temp;
                if (temp.a >= 1)
                {
                    FadeIn = false;
                }
            }
            else
            {
                var temp = GetComponent<SpriteRenderer>().color;
                temp.a +=FadeSpeed;
                GetComponent<SpriteRenderer>().color = temp;
                if (temp.a >= 1)
                {
                    FadeIn = false;
                    // Without a child, reaching full opacity also deactivates the object.
                    gameObject.SetActive(false);
                }
            }
        }
        if (FadeOut)
        {
            if (transform.childCount != 0)
            {
                var temp = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
                temp.a -= FadeSpeed;
                transform.GetChild(0).GetComponent<SpriteRenderer>().color = temp;
                if (temp.a <= 0)
                {
                    FadeOut = false;
                    // With a child the object stays active at zero alpha after the fade out.
                    return;
                }
            }
            else
            {
                var temp = GetComponent<SpriteRenderer>().color;
                temp.a -= FadeSpeed;
                GetComponent<SpriteRenderer>().color = temp;
                if (temp.a <= 0)
                {
                    FadeOut = false;
                    gameObject.SetActive(false);
                }
            }
        }
    }

    public void StartPos(Transform position)
    {
        // Jumps to the given point and restarts the fade in from zero without re-running
        // ReturnDelay.
        transform.position = position.position;
        if (transform.childCount != 0)
        {
            var temp = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = temp;
        }
        else
        {
            var temp = GetComponent<SpriteRenderer>().color;
            temp.a = 0;
            GetComponent<SpriteRenderer>().color = temp;
        }
        FadeIn = true;
    }
    public void SetStartTransform(Transform position)
    {
        StartPosition = position;
        
    }

    public void SetDestinationTransform(Transform position)
    {
        Destination = position;
        // Activating an inactive object runs OnEnable, which restarts the pause and the fade in
        // toward the new Destination.
        gameObject.SetActive(true);
    }
    public void FadeOutDelay()
    {
        // Only sets the flag; Update lowers alpha by FadeSpeed each frame from here.
        FadeOut = true;
    }
}
