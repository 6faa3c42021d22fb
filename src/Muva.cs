/*
 * Moves a wandering insect. Update steers it toward nextPos; on arrival it picks a new random
 * point within range, pulls that point back inside the min and max bounds, and flips its x scale
 * to face the direction of travel. With countTime set, a countdown sends it to one of the
 * mesozderkaPositions points. There it triggers a plant animation, hides its sprite, plays the
 * reverse animation, and 25 seconds later reappears and starts the countdown again. MuvaChecker
 * sets stop to freeze the wandering during a catch.
 */
using UnityEngine;

public class Muva : MonoBehaviour
{
    public int hintOrder;

    public float speed;
    public float range;

    public float minX;
    public float maxX;

    public float minY;
    public float maxY;

    Vector3 nextPos;

    public bool pcele;
    public bool stop;

    public Transform[] mesozderkaPositions;

    public bool countTime;
    public float time;

    public Animator mesozderka;

    private int current;

    // Start is called before the first frame update
    void Start()
    {
        // The next target is a random offset of up to range on each axis from the current local
        // position.
        nextPos = new Vector3(transform.localPosition.x + Random.Range(-range, range), transform.localPosition.y + Random.Range(-range, range), 0);

        if (nextPos.y >= maxY)
        {
            // A target on or past a bound is moved to a point 0.25 to 0.5 inside it. For example,
            // maxY 3 and a draw of 3.4 give a y between 2.5 and 2.75.
            nextPos.y = Random.Range(maxY - 0.5f, maxY - 0.25f);
        }
        if (nextPos.y <= minY)
        {
            nextPos.y = Random.Range(minY + 0.5f, minY + 0.25f);
        }

        if (nextPos.x >= maxX)
        {
            nextPos.x = Random.Range(maxX - 0.5f, maxX - 0.25f);
        }
        if (nextPos.x <= minX)
        {
            nextPos.x = Random.Range(minX + 0.5f, minX + 0.25f);
        }

        if (countTime)
        {
            // Timed insects start at world point (8, 5, 0), the same spot ActivateNew uses.
            transform.position = new Vector3(8, 5, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!stop)
        {
            if (transform.localPosition.z != 0)
            {
                Vector3 pos = transform.localPosition;
                pos.z = 0;
                transform.localPosition = pos;
            }
        }

        // Movement runs even while stopped, so a stopped insect still finishes travelling toward
        // its last target.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, nextPos, speed * Time.deltaTime);


        if (!stop)
        {
            if (transform.localPosition == nextPos)
            {
                nextPos = new Vector3(transform.localPosition.x + Random.Range(-range, range), transform.localPosition.y + Random.Range(-range, range), 0);

                if (nextPos.y >= maxY)
                {
                    nextPos.y = Random.Range(maxY - 0.5f, maxY - 0.25f);
                }
                if (nextPos.y <= minY)
                {
                    nextPos.y = Random.Range(minY + 0.5f, minY + 0.25f);
                }

                if (nextPos.x >= maxX)
                {
                    nextPos.x = Random.Range(maxX - 0.5f, maxX - 0.25f);
                }
                if (nextPos.x <= minX)
                {
                    nextPos.x = Random.Range(minX + 0.5f, minX + 0.25f);
                }
            }

            if (!pcele)
            {
                if (nextPos.x > transform.position.x)
                {
                    // The sign of the scale turns the sprite to face its target. The ±1 scale of
                    // the pcele variant is what MuvaChecker reads to orient the net.
                    transform.localScale = new Vector3(0.55f, 0.55f, 0.55f);
                }
                else if (nextPos.x < transform.position.x)
                {
                    transform.localScale = new Vector3(-0.55f, 0.55f, 0.55f);
                }
            }
            else
            {
                if (nextPos.x > transform.position.x)
                {
                    transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else if (nextPos.x < transform.position.x)
                {
                    transform.localScale = new Vector3(-1f, 1f, 1f);
                }
            }

        }

        if (countTime)
        {
            time -= Time.deltaTime;
            if (time <= 0)
            {
                countTime = false;
                stop = true;
                // Integer Random.Range excludes its upper bound, so current is 0, 1 or 2, and
                // mesozderkaPositions needs at least three entries.
                current = Random.Range(0, 3);

                // The chosen point's world position is used as the local target, with z forced to
                // 0.
                nextPos = mesozderkaPositions[current].position;
                nextPos.z = 0;
            }
        }

        // This runs only after the countdown has set stop. Arrival schedules the plant sequence
        // and sets speed to 0, so the insect stays put until ActivateNew.
        if (stop && mesozderkaPositions.Length != 0)
        {
            if (transform.localPosition == nextPos)
            {
                Invoke("Animation", 0.5f);
                Invoke("ReverseAnimation", 6f);
                Invoke("ActivateNew", 25);
                speed = 0;
                // Clearing stop lets wandering resume, but nothing moves while speed is 0.
                stop = false;
            }
        }
    }

    void Animation()
    {
        Debug.Log("Mesozderka" + (current + 1).ToString());
        // For example, current 2 plays the state Mesozderka3, and ReverseAnimation later plays
        // Mesozderka-3.
        mesozderka.Play("Mesozderka" + (current + 1).ToString());
        Invoke("DeactivateSelf", 0.1f);
    }

    void PlayAnim()
    {
        mesozderka.Play("Mesozderka1");
    }

    void Reverse()
    {
        mesozderka.Play("Mesozderka-1");
    }

    void ReverseAnimation()
    {
        Debug.Log("Mesozderka" + (current + 1).ToString());
        mesozderka.Play("Mesozderka-" + (current + 1).ToString());
    }

    void DeactivateSelf()
    {
        GetComponent<SpriteRenderer>().enabled= false;
    }

    void ActivateNew()
    {
        transform.position = new Vector3(8,5,0);
        GetComponent<SpriteRenderer>().enabled= true;
        // Restarts the cycle with a 20 second countdown at speed 2.2.
        time = 20;
        countTime = true;
        speed = 2.2f;
    }

}
