/*
 * Joins two puzzle pieces when this connector touches a connector of another piece. The connector
 * sits two levels below its piece (piece → sub-piece holder → connector). ConnectToOtherPiece runs
 * only for the selected group and only when both pieces have rotation 0. It moves this piece under
 * the other, places it from the FinalPieces layout, merges connected lists and sub-pieces, and
 * unifies the sorting order. It then turns off both connectors so the join happens once.
 */
using UnityEngine;
using UnityEngine.Events;

public class OtherPieceConnector : MonoBehaviour {
    public UnityEvent ConnectTwoSound;
    public GameObject[] FinalPieces;
    public GameObject oppositeTrigger;
    private Transform otherPuzzlePiece;
    private Transform thisPuzzlePiece;
    private int connectedToSide;


    public void ConnectToOtherPiece() {
        if (CheckSelectedSubPieces()) {
            ConnectTwoSound.Invoke();
            // The touched connector's grandparent is the other piece, matching this connector's
            // own layout.
            this.otherPuzzlePiece = GetComponent<OnTriggerEnterEvent>().otherObj.transform.parent.parent;
            if (transform.parent.parent.GetComponent<PuzzlePieceNew>().rotation == 0 && otherPuzzlePiece.GetComponent<PuzzlePieceNew>().rotation == 0) {
                if (transform.parent.parent != this.otherPuzzlePiece) {

                    // Hides the other piece's matching connector, so it cannot start the same join
                    // from its side.
                    GetComponent<OnTriggerEnterEvent>().otherObj.SetActive(false);
                    Transform otherSubPieces = otherPuzzlePiece.GetChild(0);
                    transform.parent.parent.parent = this.otherPuzzlePiece;

                    Transform subPieces = transform.parent;
                    thisPuzzlePiece = subPieces.parent;

                    SandNearPicesToOther();

                    SetPositionInOther();



                    thisPuzzlePiece.GetComponent<PuzzlePieceNew>().parentPiece = otherPuzzlePiece.gameObject;

                    foreach (GameObject gobj in thisPuzzlePiece.GetComponent<PuzzlePieceNew>().connectedPieces) {
                        otherPuzzlePiece.GetComponent<PuzzlePieceNew>().AddToSubPiecesList(gobj);
                    }

                    otherPuzzlePiece.GetComponent<PuzzlePieceNew>().AddToSubPiecesList(thisPuzzlePiece.gameObject);

                    int count = subPieces.childCount;
                    for (int i = 0; i < count; i++) {
                        // Reparenting removes the child from subPieces, so index 0 always holds
                        // the next one; the count is taken before the loop because childCount
                        // shrinks.
                        subPieces.GetChild(0).parent = otherSubPieces;
                    }

                    SetOrdersForConnectedPieces();

                    // For pieces that join on release, clearing the selection ends the current
                    // drag.
                    if (otherPuzzlePiece.GetComponent<PuzzlePieceNew>().connectOnRelese) {
                        PuzzlePieceNew.selected = null;
                    }
                    if (oppositeTrigger != null)
                        this.oppositeTrigger.SetActive(false);
                    gameObject.SetActive(false);
                }
            }
        }
    }

    private void SandNearPicesToOther() {
        for (int i = 0; i < otherPuzzlePiece.GetComponent<PuzzlePieceNew>().nearPieces.Length; i++) {
            if (otherPuzzlePiece.GetComponent<PuzzlePieceNew>().nearPieces[i] == thisPuzzlePiece.gameObject) {
                // In the other piece's nearPieces, the entry that points at this piece is replaced
                // by this piece's entry at the same index, and that index is kept as the joined
                // side.
                otherPuzzlePiece.GetComponent<PuzzlePieceNew>().nearPieces[i] = thisPuzzlePiece.GetComponent<PuzzlePieceNew>().nearPieces[i];
                connectedToSide = i;
            }
        }
    }

    private void SetPositionInOther() {
        int thisSubPiecesObjectNumber = 0;
        int otherSubPiecesObjectNumber = 0;

        for (int i = 0; i < FinalPieces.Length; i++) {
            if (FinalPieces[i].name == otherPuzzlePiece.name) {
                thisSubPiecesObjectNumber = i;
            } else if (FinalPieces[i].name == thisPuzzlePiece.name) {
                otherSubPiecesObjectNumber = i;
            }
        }

        // Both indexes start at 0, so an unmatched name falls back to FinalPieces[0]. This piece
        // is already a child of the other, so its finished-layout offset from the other, taken in
        // the other's space, becomes its localPosition. Example: if the finished right half sits 2
        // units right of the left half, it lands 2 units right of its partner.
        Vector3 localPosition = FinalPieces[thisSubPiecesObjectNumber].transform.InverseTransformPoint(FinalPieces[otherSubPiecesObjectNumber].transform.position);
        thisPuzzlePiece.transform.localPosition = localPosition;



    }


    private bool CheckSelectedSubPieces() {
        // True when the connector's piece is the selected one or is in the selected piece's
        // connectedPieces, so dragging any member of a group can trigger joins.
        if (PuzzlePieceNew.selected != null && PuzzlePieceNew.selected.gameObject == transform.parent.parent.gameObject) {
            return true;
        } else if (PuzzlePieceNew.selected != null) {
            foreach (GameObject gobj in PuzzlePieceNew.selected.GetComponent<PuzzlePieceNew>().connectedPieces) {
                if (transform.parent.parent.gameObject == gobj) {
                    return true;
                }
            }
            return false;
        }
        return false;
    }

    private void SetOrdersForConnectedPieces() {
        // The lower order wins for both groups. Example: other 5 and this 3 set the other piece
        // and all of its connected pieces, including the newly added ones, to 3.
        if (otherPuzzlePiece.GetComponent<PuzzlePieceNew>().order > thisPuzzlePiece.GetComponent<PuzzlePieceNew>().order) {
            otherPuzzlePiece.GetComponent<PuzzlePieceNew>().order = thisPuzzlePiece.GetComponent<PuzzlePieceNew>().order;

            foreach (GameObject go in otherPuzzlePiece.GetComponent<PuzzlePieceNew>().connectedPieces) {
                go.GetComponent<PuzzlePieceNew>().order = thisPuzzlePiece.GetComponent<PuzzlePieceNew>().order;
            }

        } else {
            thisPuzzlePiece.GetComponent<PuzzlePieceNew>().order = otherPuzzlePiece.GetComponent<PuzzlePieceNew>().order;

            foreach (GameObject go in thisPuzzlePiece.GetComponent<PuzzlePieceNew>().connectedPieces) {
                go.GetComponent<PuzzlePieceNew>().order = thisPuzzlePiece.GetComponent<PuzzlePieceNew>().order;
            }
        }
    }




}
