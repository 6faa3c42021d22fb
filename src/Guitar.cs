/*
 * Runs a rotation puzzle of four pieces, where guitarPieces[i] tracks child i. Each ID counts
 * quarter turns in a ring from 0 to 3. A Click turns several pieces at once through AddOne and
 * RemoveOne, then CheckFinish treats the puzzle as solved when every ID is 0. Solving it destroys
 * the colliders, marks hint steps, shows trzalicaPos and lowers the "Front" animation bool after
 * 1.3 s.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class Guitar : MonoBehaviour
{
    public GameObject trzalicaPos;
    public GameObject pointerClick;
    [System.Serializable]
    public class GuitarPieces
    {
        public int ID;
    }
    public List<GuitarPieces> guitarPieces = new List<GuitarPieces>();

    /// <summary>
    /// Each id turns a fixed set of pieces. From the Restart state 1,2,3,0, clicking 0 adds two to
    /// piece 0 (1→3) and removes one from pieces 1 and 2, giving 3,1,2,0.
    /// </summary>
    public void Click(int id)
    {
        switch (id)
        {
            case 0:
                AddOne(0);
                AddOne(0);

                RemoveOne(1);

                RemoveOne(2);

                break;
            case 1:
                RemoveOne(0);
                AddOne(1);
                AddOne(1);

                RemoveOne(3);
                break;
            case 2:
                RemoveOne(0);

                AddOne(2);
                AddOne(2);

                break;
            case 3:
                RemoveOne(1);
                AddOne(3);
                AddOne(3);
                break;
        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ALL_PIECES_TURNING);
        if (HintWithAssets.instance.playHint)
        {
            HintWithAssets.instance.SetNextStepDone();
        }
        pointerClick.SetActive(false);
        CheckFinish();
    }

    /// <summary>
    /// Wraps 3 to 0 and turns the child −90° about z, so the angle stays at −90° × ID modulo a full
    /// turn.
    /// </summary>
    void AddOne(int id)
    {
        guitarPieces[id].ID++;
        if (guitarPieces[id].ID > 3)
        {
            guitarPieces[id].ID = 0;
        }
        transform.GetChild(id).transform.eulerAngles = new Vector3(transform.GetChild(id).transform.eulerAngles.x, transform.GetChild(id).transform.eulerAngles.y, transform.GetChild(id).transform.eulerAngles.z - 90);
    }
    /// <summary>
    /// The inverse of AddOne: it wraps 0 to 3 and turns the child +90°.
    /// </summary>
    void RemoveOne(int id)
    {
        guitarPieces[id].ID--;
        if (guitarPieces[id].ID < 0)
        {
            guitarPieces[id].ID = 3;
        }
        transform.GetChild(id).transform.eulerAngles = new Vector3(transform.GetChild(id).transform.eulerAngles.x, transform.GetChild(id).transform.eulerAngles.y, transform.GetChild(id).transform.eulerAngles.z + 90);
    }

    /// <summary>
    /// Returns at the first nonzero ID, so the finishing steps run only when all pieces are at 0.
    /// </summary>
    void CheckFinish()
    {
        for (int i = 0; i < guitarPieces.Count; i++)
        {
            if (guitarPieces[i].ID != 0)
            {
                return;
            }
        }
        Debug.Log("<color=blue>All done!</color>");
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
        Destroy(transform.parent.parent.GetComponent<BoxCollider>());
        HintWithAssets.instance.SetStepsDone(2);
        transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(3);
        trzalicaPos.gameObject.SetActive(true);


        Invoke("Finish", 1.3f);
        for (int i = 0; i < 4; i++)
        {
            Destroy(transform.GetChild(i).GetComponent<BoxCollider>());
        }

    }
    void Finish()
    {
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
    }
    /// <summary>
    /// Sets the IDs to 1,2,3,0 and turns every piece to the angle that matches its ID.
    /// </summary>
    public void Restart()
    {
        guitarPieces[0].ID = 1;
        guitarPieces[1].ID = 2;
        guitarPieces[2].ID = 3;
        guitarPieces[3].ID = 0;

        for (int i = 0; i < transform.childCount; i++)
        {
            // This uses the same −90° per ID as AddOne, and children beyond the list are reset to
            // zero rotation.
            transform.GetChild(i).transform.eulerAngles = i < guitarPieces.Count ? new Vector3(0f, 0f, -90f * guitarPieces[i].ID) : Vector3.zero;
        }
    }

}
