/*
 * Rolls a rigidbody with device tilt and caps its X and Y speed at maxForce. On Finish it freezes
 * the body, plays a sound, closes the mini game three parents up, and then finishes the level five
 * parents up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveMove: MonoBehaviour
{
    public float speed;
    public float maxForce;
    private Vector3 targetPos;
    private Rigidbody rb;

    float forceX;
    float forceY;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
        targetPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Uses the previous frame's force: if that exceeded maxForce, the force is zero this
        // frame, then it is recomputed from tilt on the next.
        forceX = forceX > maxForce ? 0 : Input.acceleration.x * speed;
        forceY = forceY > maxForce ? 0 : Input.acceleration.y * speed;

        // Each axis is clamped separately to plus or minus maxForce while keeping its sign; for
        // example, X velocity 7 with maxForce 5 becomes 5.
        if (Mathf.Abs(rb.velocity.x) >= maxForce)
        {
            Vector3 velocity = rb.velocity;
            if (rb.velocity.x > 0)
            {
                velocity.x = maxForce;
                rb.velocity = velocity;
            }
            if (rb.velocity.x < 0)
            {
                velocity.x = -maxForce;
                rb.velocity = velocity;
            }
        }
        
        if (Mathf.Abs(rb.velocity.y) >= maxForce)
        {
            Vector3 velocity = rb.velocity;
            if (rb.velocity.y > 0)
            {
                velocity.y = maxForce;
                rb.velocity = velocity;
            }
            if (rb.velocity.y < 0)
            {
                velocity.y = -maxForce;
                rb.velocity = velocity;
            }
        }
        

        GetComponent<Rigidbody>().AddForce(new Vector2(forceX, forceY));
    }

    private void OnMove()
    {
    }

    public void Finish()
    {
        StartCoroutine(FinishDelay());
    }

    /// <summary>
    /// Timed steps: kinematic at once, sound and close after 1.3 s, then level finish 0.4 s later.
    /// </summary>
    IEnumerator FinishDelay()
    {
        GetComponent<Rigidbody>().isKinematic = true;
        yield return new WaitForSeconds(1.3f);
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        transform.parent.parent.parent.GetComponent<MiniGameContrloller>().Close();
        yield return new WaitForSeconds(.4f);
        transform.parent.parent.parent.parent.parent.GetComponent<Level>().FinishLevel();
    }
}
