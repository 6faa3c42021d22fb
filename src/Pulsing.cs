/*
 * Scales a piece between its starting scale and a fixed 0.8 size, but only while puls is set.
 * Pressed records the position and grows the piece once, and Relesed shrinks it back. Clicked, if
 * the piece moved less than 0.5 units on x and y since Pressed, makes it pulse up and down and
 * selects it through PuzzleBio. Update plays the animation from the scaleUp, scaleDown and
 * scaleUpDown flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Pulsing : MonoBehaviour
{

    public int currentPositionId;

    Vector3 scaleUpSize;

    Vector3 normalScaleSize;

    bool scaleUp = false;

    bool scaleDown = false;

    bool scaleUpDown = false;

    float speed;

    Vector3 startposition;

    public bool puls = false;

    Vector3 oldPosition;

    // Use this for initialization
    void Start()
    {
        speed = 0f;
        scaleUpSize = new Vector3(0.8f, 0.8f, 1);
        // Captured in Start, so the scale the object has then is the one it returns to.
        normalScaleSize = this.transform.localScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (puls)
        {
            if (scaleUp)
            {
                // Lerp clamps t at 1, so once speed reaches 1 the scale lands on the target and
                // the equality check passes. At 60 fps that takes about 60 frames.
                speed += Time.deltaTime;
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, scaleUpSize, speed);
                if (this.transform.localScale == scaleUpSize)
                {
                    speed = 0;
                    scaleUp = false;
                    // When looping, this hands off to scaleDown; otherwise the piece stays at the
                    // large size.
                    if (scaleUpDown)
                    {
                        scaleDown = true;
                    }
                }
            }
            else if (scaleDown)
            {
                speed += Time.deltaTime;
                this.transform.localScale = Vector3.Lerp(this.transform.localScale, normalScaleSize, speed);
                if (this.transform.localScale == normalScaleSize)
                {
                    speed = 0;
                    scaleDown = false;
                    if (scaleUpDown)
                    {
                        scaleUp = true;
                    }
                }
            }
        }
    }


    public void Clicked()
    {
        // Both bounds are exclusive, so a move of exactly 0.5 on either axis does not count as a
        // click.
        if(this.transform.position.x > oldPosition.x - 0.5f && this.transform.position.x < oldPosition.x + 0.5f &&
           this.transform.position.y > oldPosition.y - 0.5f && this.transform.position.y < oldPosition.y + 0.5f)
        {
            scaleUpDown = true;
            scaleUp = true;
            PuzzleBio.instance.SelectPiece(this.gameObject);
        }
    }

    public void Relesed()
    {
        scaleDown = true;
        scaleUp = false;
    }

    public void Pressed()
    {
        scaleUpDown = false;
        scaleUp = true;
        scaleDown = false;
        oldPosition = this.transform.position;
    }
}
