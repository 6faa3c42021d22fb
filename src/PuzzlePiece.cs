/*
 * A draggable jigsaw piece fed by ObjectClickEvents callbacks. Pressing records the time and
 * position and switches off the trigger colliders of linked pieces. Dragging moves the piece
 * inside local bounds, and releasing may turn it a quarter turn, then either fires onCorrectPlace
 * or joins it to a neighbour. Joining reparents the piece under the neighbour at a preset offset,
 * links the two through parentPiece and childPiece, and narrows the neighbour's drag bounds. With
 * enterOnDraging set, placing and joining happen from trigger callbacks during the drag instead of
 * on release.
 */
#pragma warning disable 0108

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class PuzzlePiece : MonoBehaviour
{
    /// <summary>
    /// -1 accepts any Counter value; otherwise the Counter must equal this exactly.
    /// </summary>
    public int order;
    public float timeBetweenPressRelese;
    public float maxMoveForRotation;
    public GameObject counter;
    public bool rotateOnClick;
    public int rotation;
    public int correctRotation;
    public GameObject correctPlace;
    public bool enterOnDraging;
    public UnityEvent onCorrectPlace;
    public float localHeight;
    public float localWeight;
    public GameObject[] otherPieces;
    /// <summary>
    /// Parallel to otherPieces: the local position this piece takes under otherPieces[i] when it
    /// joins that piece.
    /// </summary>
    public Vector3[] otherPiecesLocalPositionInThisObj;

    /// <summary>
    /// Local drag bounds relative to the parent transform. OnDragging moves only when the new point
    /// lies strictly inside them, and joins shrink them.
    /// </summary>
    public float maxLocalRightMove;
    public float maxLocalLeftMove;
    public float maxLocalUpMove;
    public float maxLocalDownMove;

    Vector3 pressedPosition;
    bool enterdToCorrectPlace;
    /// <summary>
    /// -1 means no join is pending; otherwise it is an index into otherPieces, set by
    /// EnteredToOtherPiece.
    /// </summary>
    int connectedOtherPieceIndex;
    bool done;
    GameObject parentPiece;
    GameObject childPiece;
    DateTime timePressed;

    /// <summary>
    /// Trigger colliders found under child 0 at Start. Other pieces switch them off and on through
    /// DisableTriggerObject.
    /// </summary>
    List<Collider> triggerObj;

    void Start()
    {
        connectedOtherPieceIndex = -1;
        triggerObj = new List<Collider>();
        // Only colliders under child 0 are gathered, so the piece needs at least one child.
        foreach(Collider col in transform.GetChild(0).GetComponentsInChildren<Collider>())
        {
            if(col.isTrigger)
            {
                triggerObj.Add(col);
            }
        }
    }

    public void OnPressed(){
        timePressed = DateTime.Now;
        pressedPosition = this.transform.position;
        // The linked pieces' triggers stay off for the whole press and come back on at release.
        foreach(GameObject obj in otherPieces)
        {
            if(obj != null)
            {
                obj.GetComponent<PuzzlePiece>().DisableTriggerObject(false);
            }
        }
    }
    public void OnRelesed()
    {
        TimeSpan difference = DateTime.Now - timePressed;
        if(rotateOnClick){
            // Rotation needs rotateOnClick, plus either little movement or a short press. For
            // example, with a threshold of 0.3, a piece moved far but released after 0.1 seconds
            // still turns.
            if (CheckPosition() || difference.TotalSeconds < timeBetweenPressRelese)
            {
                RotateOnCLick();
            }
        }
        // In release mode placing wins over joining: a piece over its correct place never joins a
        // neighbour on the same release.
        if(!enterOnDraging)
        {
            if (enterdToCorrectPlace)
            {
                Entered();
            }else if(connectedOtherPieceIndex != -1)
            {
                ConnectWithOtherPiece();
            }
            // The pending join is dropped after every release, so the touch must happen again
            // during the next drag.
            connectedOtherPieceIndex = -1;
            foreach(GameObject obj in otherPieces)
            {
                if(obj != null)
                {
                    obj.GetComponent<PuzzlePiece>().DisableTriggerObject(true);
                }
            }
        }else{
            foreach(GameObject obj in otherPieces)
            {
                if(obj != null)
                {
                    obj.GetComponent<PuzzlePiece>().DisableTriggerObject(true);
                }
            }
            // Here the join already happened during the drag. This piece and its ancestors take
            // the new parent's press, release and drag handlers, and the neighbour is taken out of
            // otherPieces so it can't be joined again.
            if (connectedOtherPieceIndex != -1)
            {
                SetNewObjectClickEventsParents(parentPiece.GetComponent<ObjectClickEvents>().onPressedEvent, parentPiece.GetComponent<ObjectClickEvents>().onRelesedEvent, parentPiece.GetComponent<ObjectClickEvents>().onDrag);
                otherPieces[connectedOtherPieceIndex] = null;
            }

        }
    }
    public void OnDragging()
    {
            var screenPoint = new Vector3(
            Input.mousePosition.x, 
            Input.mousePosition.y, 
            this.transform.position.z - Camera.main.transform.position.z
            );
            
            Vector3 newWorldPos = Camera.main.ScreenToWorldPoint(screenPoint);
             // Bounds are tested in the parent's local space, but the position is set in world
             // space.
             Vector3 localPos = transform.parent.InverseTransformPoint(newWorldPos);

             // A move outside the bounds is dropped whole rather than clamped, so the piece stays
             // where it last was.
             if(localPos.x < maxLocalRightMove  && localPos.x > maxLocalLeftMove  && localPos.y < maxLocalUpMove  && localPos.y >  maxLocalDownMove)
             {
                this.transform.position = newWorldPos;
             }
        }


    private void OnTriggerExit(Collider other)
    {
            // Leaving the correct place also clears done, so a drag-mode piece can fire
            // onCorrectPlace again when it re-enters.
            if (other.gameObject == correctPlace)
            {
                enterdToCorrectPlace = false;
            done = false;
        }
        // In release mode, leaving any collider under the pending neighbour cancels the pending
        // join.
        if (!enterOnDraging && connectedOtherPieceIndex != -1 && otherPieces[connectedOtherPieceIndex] != null
            && other.transform.IsChildOf(otherPieces[connectedOtherPieceIndex].transform))
        {
            connectedOtherPieceIndex = -1;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // This runs every physics step during the overlap, so a piece that entered with the wrong
        // order is accepted once the Counter changes. In drag mode, done limits onCorrectPlace to
        // one call.
        if (!done && other.gameObject == correctPlace )
        {

            if (CheckRotation() && CheckOrder())
            {
                enterdToCorrectPlace = true;
                if (enterOnDraging)
                {
                    onCorrectPlace.Invoke();
                    done = true;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {

            // Sets the overlap flag without checking rotation or order. Those checks run in
            // Entered: here in drag mode, or on release otherwise.
            if (other.gameObject == correctPlace)
            {
               
                enterdToCorrectPlace = true;
                if (enterOnDraging)
                {
                    Entered();
                }
            }
        
    }

    void Entered()
    {
        if (CheckRotation() && CheckOrder())
        {
            onCorrectPlace.Invoke();
        }
    }

    bool CheckRotation()
    {
        // Always true for a piece that doesn't rotate; a rotating piece must be at index 0.
        if (rotateOnClick && rotation == 0)
        {
            return true;
        }else if(!rotateOnClick)
        {
            return true;
        }
        return false;
    }

    bool CheckOrder()
    {
        // With order 2, this passes only while the Counter reads exactly 2. The counter object is
        // touched only when order isn't -1.
        if(order != -1 && counter.GetComponent<Counter>().counter == order)
        {
            return true;
        }else if(order == -1)
        {
            return true;
        }
        return false;
    }

    bool CheckPosition()
    {

        // This is a square test, not a distance. With maxMoveForRotation 0.5, a move of 0.4 on
        // both x and y counts as staying put, while exactly 0.5 on either axis doesn't.
        if (pressedPosition.x < (this.transform.position.x + maxMoveForRotation) && pressedPosition.x > (this.transform.position.x - maxMoveForRotation)
            && pressedPosition.y < (this.transform.position.y + maxMoveForRotation) && pressedPosition.y > (this.transform.position.y - maxMoveForRotation))
        {
            return true;
        }
        return false;
    }

    void RotateOnCLick()
    {
        // Adds 90 degrees to z and resets x and y to 0. rotation cycles 0, 1, 2, 3, 0.
        this.transform.eulerAngles = new Vector3(0, 0, this.transform.eulerAngles.z + 90.0f);
        rotation++;
        if(rotation > 3)
        {
            rotation = 0;
        }
    }

    public void SetDone(bool b)
    {
        done = true;
    }

    public void EnteredToOtherPiece(GameObject otherPiece)
    {

        // If the touched piece is in otherPieces and both pieces sit at rotation 0, its index
        // becomes the pending join, and in drag mode the join happens at once. If the piece
        // appears twice, the last matching index wins.
        for(int i = 0 ; i < otherPieces.Length; i++)
        {
            if(otherPiece == otherPieces[i])
            {
                if(CheckRotationWithOtherPiece(otherPiece)){
                    connectedOtherPieceIndex = i;
                    if (enterOnDraging)
                    {
                        ConnectWithOtherPiece();
                   }
                }
            }
        }
    }

    bool CheckRotationWithOtherPiece(GameObject otherObject)
    {
        if(otherObject.GetComponent<PuzzlePiece>().rotation == 0 && rotation == 0){
            return true;
        }
        return false;
    }

    void ConnectWithOtherPiece()
    {
        // When this piece is already joined, every piece up its parent chain is reparented
        // directly under the new neighbour, and the old parent loses its press and drag handlers.
        if(parentPiece != null)
        {
            GameObject oldParent = parentPiece;
            SetNewParentForAll(otherPieces[connectedOtherPieceIndex].transform);
            oldParent.GetComponent<PuzzlePiece>().DisablePressDragEvents();
        }
        if(childPiece != null)
        {
            childPiece.GetComponent<PuzzlePiece>().DisablePressDragEvents();
        }

        // Joined pieces stop rotating, so CheckRotation passes for both from now on.
        otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().rotateOnClick = false;
        rotateOnClick = false;

        parentPiece = otherPieces[connectedOtherPieceIndex];
        otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().childPiece = this.gameObject;
        // Reparenting first and then setting localPosition snaps this piece to the preset offset
        // inside the neighbour.
        this.transform.parent = otherPieces[connectedOtherPieceIndex].transform;
        this.transform.localPosition = otherPiecesLocalPositionInThisObj[connectedOtherPieceIndex];
        // The release handler is kept, but this piece no longer starts presses or drags of its
        // own.
        this.GetComponent<ObjectClickEvents>().onPressedEvent = new UnityEvent();
        this.GetComponent<ObjectClickEvents>().onDrag = new UnityEvent();

        // Clears this piece from the neighbour's own list, so the neighbour can't join it back.
        for(int i = 0; i <  otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().otherPieces.Length; i++)
        {
            if(otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().otherPieces[i] == this.gameObject)
            {
                otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().otherPieces[i] = null;
            }
        }

        // The index picks the side the neighbour's range shrinks on. With index 0 and localHeight
        // 1, its lower bound rises by 1. Indices above 3 change no bound.
        switch (connectedOtherPieceIndex)
        {
            case 0:
                otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().maxLocalDownMove += localHeight;
                break;
            case 1:
                otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().maxLocalLeftMove += localWeight; 
                break;
            case 2:
                otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().maxLocalUpMove -= localHeight;
                break;
            case 3:
                otherPieces[connectedOtherPieceIndex].GetComponent<PuzzlePiece>().maxLocalRightMove -= localWeight; 
                break;
        }

    }

    public void DisableTriggerObject(bool b)
    {
        // true switches the collected triggers on, false switches them off.
        foreach(Collider obj in triggerObj)
        {
            obj.enabled = b;
        }
    }

    public void DisableTrigger(GameObject obj)
    {
        obj.SetActive(false);
    }

    public void ConnectChild()
    {
        // Needs a joined child, since childPiece is set only when another piece joins this one.
        childPiece.GetComponent<PuzzlePiece>().onCorrectPlace.Invoke();
    }

    void SetNewObjectClickEvents(UnityEvent pressed, UnityEvent relesed, UnityEvent drag)
    {
        this.GetComponent<ObjectClickEvents>().onPressedEvent = pressed;
        this.GetComponent<ObjectClickEvents>().onRelesedEvent = relesed;
        this.GetComponent<ObjectClickEvents>().onDrag = drag;
    }

    void DisablePressDragEvents()
    {
        this.GetComponent<ObjectClickEvents>().onPressedEvent = new UnityEvent();
        this.GetComponent<ObjectClickEvents>().onDrag = new UnityEvent();
    }

    void SetNewObjectClickEventsParents(UnityEvent pressed, UnityEvent relesed, UnityEvent drag)
    {
        // Walks up the chain first, then assigns here, so every ancestor and this piece end up
        // sharing the same three UnityEvent instances.
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePiece>().SetNewObjectClickEventsParents(pressed, relesed, drag);
        }
        SetNewObjectClickEvents(pressed, relesed, drag);
    }

    void SetNewParentForAll(Transform obj)
    {
        // Recurses to the top first, so each ancestor ends up directly under obj with obj as its
        // parentPiece.
        if(parentPiece != null)
        {
            parentPiece.GetComponent<PuzzlePiece>().SetNewParentForAll(obj);
        }
        this.transform.parent = obj;
        parentPiece = obj.gameObject;
    }

    void SetOrder(int i)
    {
        order = i;
        // Spreads order through parent and child links. The equality check stops the recursion
        // when it reaches a piece already set.
        if(parentPiece != null)
        {
            if(!(parentPiece.GetComponent<PuzzlePiece>().order == i))
            {
                parentPiece.GetComponent<PuzzlePiece>().SetOrder(i);
            }
        }
        if(childPiece != null)
        {
            if(!(childPiece.GetComponent<PuzzlePiece>().order == i))
            {
                childPiece.GetComponent<PuzzlePiece>().SetOrder(i);
            }
        }
    }

    public void DisableColliders()
    {
        // Takes in colliders on this object and on all descendants, joined pieces and triggers
        // included.
        foreach(Collider col in this.GetComponentsInChildren<Collider>())
        {
            col.enabled = false;
        }
    }
}
