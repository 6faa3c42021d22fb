/*
 * Turns one ring of the puzzle by 90 degrees and passes pieces along a queue as it turns. Each
 * ring keeps its own pieces list, while the two static middle slots are shared by every ring, so a
 * piece leaving one ring's queue can be picked up by another ring's turn. Every click parents the
 * affected pieces to the ring, rotates the ring so they travel with it, reorders the queue, moves
 * them back under the ring's parent, and then asks MiniGameLeptir to check for a finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniGameLeptirKrug : MonoBehaviour
{
    public List<GameObject> pieces = new List<GameObject>();

    public GameObject startingLeft;
    public GameObject startingRight;

    public static GameObject leftMiddlePiece;
    public static GameObject rightMiddlePiece;

    private void Start()
    {
        // Only rings with starting pieces set write the shared slots, so rings without them leave
        // the values alone.
        if (startingLeft != null)
        {
            leftMiddlePiece = startingLeft;

        }
        if (startingRight != null)
        {
            rightMiddlePiece = startingRight;
        }
    }

    public void ClickLeftPiece()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);

        // Parenting before the turn makes the pieces rotate with the ring; unparenting afterwards
        // keeps them in place when another ring turns.
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(this.transform);
        }
        leftMiddlePiece.transform.SetParent(this.transform);

        RotateObjectDegree2D(90);
        // The old middle piece joins the end of the queue and the front piece becomes the new
        // middle. Pieces [A, B, C] with middle M become [B, C, M] with middle A; with an empty
        // list, M goes in and comes straight back out.
        pieces.Add(leftMiddlePiece.gameObject);
        leftMiddlePiece = pieces[0];
        pieces.RemoveAt(0);
        Debug.Log(leftMiddlePiece.name);
        leftMiddlePiece.transform.SetParent(transform.parent);
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(transform.parent);
        }
        MiniGameLeptir.instance.CheckFinish();
    }

    public void ClickMiddlePiece()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(this.transform);
        }
        leftMiddlePiece.transform.SetParent(this.transform);
        rightMiddlePiece.transform.SetParent(this.transform);

        RotateObjectDegree2D(-90);
        // Both middle pieces are appended, right then left, and the first two are taken. Pieces
        // [A, B] with left L and right R become [R, L] with left A and right B; with an empty
        // list, L and R simply swap slots.
        pieces.Add(rightMiddlePiece);
        pieces.Add(leftMiddlePiece);
        leftMiddlePiece = pieces[0];
        rightMiddlePiece = pieces[1];
        pieces.RemoveAt(0);
        pieces.RemoveAt(0);
        leftMiddlePiece.transform.SetParent(transform.parent);
        rightMiddlePiece.transform.SetParent(transform.parent);
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(transform.parent);
        }
        MiniGameLeptir.instance.CheckFinish();
    }

    public void ClickRightPiece()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PIECE_HOLD);
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(this.transform);
        }
        rightMiddlePiece.transform.SetParent(this.transform);
        RotateObjectDegree2D(90);
        pieces.Add(rightMiddlePiece.gameObject);
        rightMiddlePiece = pieces[0];
        pieces.RemoveAt(0);
        Debug.Log(rightMiddlePiece.name);
        rightMiddlePiece.transform.SetParent(this.transform.parent);
        foreach (GameObject g in pieces)
        {
            g.transform.SetParent(transform.parent);
        }
        MiniGameLeptir.instance.CheckFinish();
    }

    public void RotateObjectDegree2D(float degree)
    {
        // Multiplying on the right applies the turn about the ring's own z axis, on top of its
        // current rotation.
        transform.localRotation = transform.localRotation * Quaternion.Euler(0f, 0f, degree);
    }
}
