/*
 * Controls an indexed set of puzzle pieces from one object. MouseDown selects a piece by index,
 * MouseDrag moves it, and MouseUp turns it 90 degrees when the pointer ray has not changed since
 * the press. While this object's trigger stays on a collider with the same name and the current
 * piece is upright, the piece snaps to its OnTriggerEnterEvent's otherObj, loses its collider,
 * draws above the others and is locked. When the static counter reaches peaces, the level finishes
 * and the background closes and hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XGameMovePeaces : MonoBehaviour
{

    public float distance1 = 5;
    private Vector3 distance;
    private Ray position;
    public GameObject finish;
    public GameObject puzzleBackground;
    private string[] pieceStatus;
    private string rotationZ;
    public int peaces;
    public static int counter;



    private bool activator;
    public GameObject[] pieces;
    private int currentPieceNumber;
    private bool done;
    private bool objectHitTheWall;
    private float time;
    private Vector2 firstPosition;
    // Use this for initialization
    void Start()
    {
        // There are nine slots, so piece indices used with MouseDown must be 0 to 8.
        pieceStatus = new string[9];
    }

    public void MouseDown(int pieceNumber)
    {
        currentPieceNumber = pieceNumber;
        position = Camera.main.ScreenPointToRay(Input.mousePosition);
        // done is cleared only for an unlocked piece, which lets a new drag start after the
        // previous piece snapped.
        if (pieceStatus[pieceNumber] != "locked")
        {
            done = false;
        }
        TimePass();
    }

    public void MouseUp()
    {
        if (Camera.main.ScreenPointToRay(Input.mousePosition).Equals(position) && pieceStatus[currentPieceNumber] != "locked")
        {
            // Rounding the current angle before adding 90 keeps small float drift from building up
            // over repeated turns.
            pieces[currentPieceNumber].transform.eulerAngles = new Vector3(0f, 0f, Mathf.Round(pieces[currentPieceNumber].transform.eulerAngles.z) + 90);
            rotationZ = transform.localEulerAngles.z.ToString();

        }
        // Releasing clears the wall flag so the next drag can move the piece again.
        objectHitTheWall = false;
    }

    public void MouseDrag()
    {
        // Dragging waits 0.15 seconds after the press, and it stops once the piece has snapped or
        // has touched a collider named Wall.
        if (done == false && pieceStatus[currentPieceNumber] != "locked" && objectHitTheWall == false && Time.time > time + 0.15f)
        {
            var mousePos3D = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z - Camera.main.transform.position.z);
            var newPosition = Camera.main.ScreenToWorldPoint(mousePos3D);
            pieces[currentPieceNumber].transform.position = newPosition;


        }

    }
    public void ColliederEntered()
    {
        activator = true;
    }
    private void OnTriggerEnter(Collider other)
    {
        if (gameObject.name.Equals(other.name))
        {
            activator = false;
        }
        if (other.name.Equals("Wall"))
        {
            objectHitTheWall = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // A piece snaps only when its z angle, read as -180 to 180, truncates to 0, so a reading just
        // under 360 counts too.
        if ((int)Mathf.DeltaAngle(0f, pieces[currentPieceNumber].transform.eulerAngles.z) == 0 && pieceStatus[currentPieceNumber] != "locked" && gameObject.name.Equals(other.name))
        {
            done = true;
            pieces[currentPieceNumber].transform.position = pieces[currentPieceNumber].GetComponent<OnTriggerEnterEvent>().otherObj.transform.position;
            pieces[currentPieceNumber].transform.GetComponent<BoxCollider>().enabled = false;
            pieces[currentPieceNumber].transform.GetComponent<SpriteRenderer>().sortingOrder = 3;
            counter++;
            pieceStatus[currentPieceNumber] = "locked";
            activator = false;
        }
        // This is checked on every stay call; setting counter back to 0 stops it from firing
        // again, and because counter is static it is shared with every instance.
        if (counter >= peaces)
        {
            done = true;
            StartCoroutine(Disable());
            counter = 0;

        }
    }

    private IEnumerator Disable()
    {
        // FinishLevel runs at once; the close animation starts after one second, and the
        // background is hidden one second after that.
        finish.GetComponent<Level>().FinishLevel();
        yield return new WaitForSeconds(1);
        puzzleBackground.GetComponent<Animator>().Play("Close");
        yield return new WaitForSeconds(1);
        puzzleBackground.SetActive(false);
    }

    private void TimePass()
    {
        time = Time.time;
    }


}
