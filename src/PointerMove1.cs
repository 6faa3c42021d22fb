/*
 * Animates a hint pointer that fades in, holds while it swaps sprites, then moves back and forth
 * between StartPosition and Destination, coming back more slowly than it goes out. OnEnable
 * restarts the fade and the hold coroutine, and SetDestinationTransform activates the object so
 * the cycle can begin. The fade acts on the first child's SpriteRenderer when there is a child,
 * otherwise on this object's own. Without a child, the object deactivates itself as soon as a fade
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PointerMove1 : MonoBehaviour {
    public float speed = 0.07f;
    public Transform StartPosition;
    public Transform Destination;
    public float lessSpeedMultiply;
    public Sprite sr1;
    public Sprite sr2;
    /// <summary>
    /// Holds the forward speed while ReturnDelay keeps speed at zero.
    /// </summary>
    float rightSpeed;

    bool FadeIn;
    bool FadeOut;
    /// <summary>
    /// Alpha change per frame; Start sets it to 0.05, so a fade from 0 to 1 takes about 20 frames.
    /// </summary>
    public float FadeSpeed;

    /// <summary>
    /// Null until ReturnDelay ends, so Update doesn't move the pointer during the hold.
    /// </summary>
    Transform currentDestination;
    float startSpeed;

    void Start() {
        // Starts fully transparent so the fade-in in Update begins from zero.
        if (transform.childCount != 0) {
            Color color1 = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            color1.a = 0f;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = color1;
        }
        else {
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = 0f;
            GetComponent<SpriteRenderer>().color = color;
        }
        FadeSpeed = 0.05f;
        FadeIn = true;

        // Start overwrites the Inspector values of speed and lessSpeedMultiply.
        speed = 0.07f;

        lessSpeedMultiply = 0.5f;

    }

    void OnEnable() {
        if (transform.childCount != 0) {
            Color color1 = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            color1.a = 0f;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = color1;
        }
        else {
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = 0f;
            GetComponent<SpriteRenderer>().color = color;
        }
        FadeIn = true;
        // This captures the forward speed once, before ReturnDelay first zeroes it, and restores it
        // on each enable, so the slower return is always derived from the full forward speed.
        if (startSpeed == 0)
            startSpeed = speed;
        speed = startSpeed;
        StartCoroutine(ReturnDelay());

    }

    /// <summary>
    /// The pointer holds still for about 1.15 seconds while it shows sr1 and then sr2. Only after
    /// that does it get a destination.
    /// </summary>
    IEnumerator ReturnDelay() {
        rightSpeed = speed;
        speed = 0;
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr1;

        // At 1 s, ReturnSprite sets sr1 again. The sprite order is sr1, then sr2 at 0.5 s, then
        // sr1 at 1 s, and movement begins at 1.15 s.
        Invoke("ReturnSprite", 1f);

        yield return new WaitForSeconds(0.5f);
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr2;
        yield return new WaitForSeconds(0.65f);

        speed = rightSpeed;
        currentDestination = Destination;
    }

    private void ReturnSprite() {
        if (transform.childCount != 0)
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = sr1;
    }

    void Update() {
        // speed is a distance per frame, since it isn't scaled by Time.deltaTime. MoveTowards
        // stops exactly on the target, which lets the position comparisons below match.
        if (currentDestination != null)
            this.transform.position = Vector3.MoveTowards(transform.position, currentDestination.position, speed);
        if (this.transform.position == StartPosition.position) {
            currentDestination = Destination;
            // A zero speed means the hold is still running, so it is left alone here.
            if (speed != 0)
                speed = startSpeed;
        }
        else if (this.transform.position == Destination.position) {
            // Example: startSpeed 0.07 with multiplier 0.5 gives a return speed of 0.035 per
            // frame. A multiplier of 0 falls back to the full speed.
            speed = lessSpeedMultiply == 0 ? startSpeed :startSpeed * lessSpeedMultiply;
            currentDestination = StartPosition;
        }

        if (FadeIn) {
            if (transform.childCount != 0) {
                Color color = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
                color.a += FadeSpeed;
                transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
                if (color.a >= 1f) {
                    FadeIn = false;
                }
            }
            else {
                Color color = GetComponent<SpriteRenderer>().color;
                color.a += FadeSpeed;
                GetComponent<SpriteRenderer>().color = color;
                if (color.a >= 1f) {
                    FadeIn = false;
                    // Without a child, the pointer disappears right after it fades in.
                    gameObject.SetActive(false);
                }
            }

        }

        // FadeOut is set only by FadeOutDelay and lowers alpha by FadeSpeed each frame.
        if (FadeOut) {
            if (transform.childCount != 0) {
                Color color = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
                color.a -= FadeSpeed;
                transform.GetChild(0).GetComponent<SpriteRenderer>().color = color;
                if (color.a <= 0f) {
                    FadeOut = false;
                }
            }
            else {
                Color color = GetComponent<SpriteRenderer>().color;
                color.a -= FadeSpeed;
                GetComponent<SpriteRenderer>().color = color;
                if (color.a <= 0f) {
                    FadeOut = false;
                    gameObject.SetActive(false);
                }

            }
        }

    }

    /// <summary>
    /// Moves the pointer at once and restarts the fade-in without changing the movement target.
    /// </summary>
    public void StartPos(Transform position) {
        this.transform.position = position.position;
        if (transform.childCount != 0) {
            Color color1 = transform.GetChild(0).GetComponent<SpriteRenderer>().color;
            color1.a = 0f;
            transform.GetChild(0).GetComponent<SpriteRenderer>().color = color1;
        }
        else {
            Color color = GetComponent<SpriteRenderer>().color;
            color.a = 0f;
            GetComponent<SpriteRenderer>().color = color;
        }

        FadeIn = true;

    }
    public void SetStartTransform(Transform position) {
        StartPosition = position;
    }
    public void SetDestinationTransform(Transform position) {
        Destination = position;
        // If the object was inactive, activating it runs OnEnable, which starts a new hold. The
        // new Destination is used once that hold ends or when the pointer next reaches
        // StartPosition.
        gameObject.SetActive(true);
    }
    public void FadeOutDelay() {
        FadeOut = true;
    }
}
