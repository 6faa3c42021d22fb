/*
 * Runs a colour puzzle in which each click cycles one piece's sprite index. The new sprite is
 * shown on both the piece and its small copy, and the piece's hint step is marked done or not
 * done. When every piece matches its finalID, Finish removes input and chains timed invokes. After
 * 1.3 seconds the parent's Front bool is cleared, and a second later the open box appears with its
 * collider off. Its collider comes back 0.5 seconds after that, and its physics is frozen at 0.8
 * seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BastaColorMiniGame : MonoBehaviour {
    public GameObject openBox;
    public GameObject makaze;
    public GameObject zbun;
    public GameObject pointer;
    public BoxCollider background;
    public Sprite[] colors;
    public List<Piece> pieces = new List<Piece>();

    public GameObject[] maleKuglice;

    [System.Serializable]
    public class Piece
    {
        public int pieceID;
        public int finalID;
        public int step;
    }

    private void Start()
    {
        HintWithAssets.instance.SetStepDone(12);
    }

    public void Click(int id)
    {
        pieces[id].pieceID += 1;
        // Indices 6 and 7 are skipped: from 5 the next value is 8. With 10 sprites, 9 becomes 10,
        // which wraps to 0.
        if (pieces[id].pieceID == 6)
        {
            pieces[id].pieceID = 8;
        }
        if (pieces[id].pieceID >= colors.Length)
        {
            pieces[id].pieceID = 0;
        }
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OKRETANJE_DUGMICA);

        if (pieces[id].pieceID == pieces[id].finalID)
        {
            HintWithAssets.instance.SetStepDone(pieces[id].step);
            pointer.SetActive(false);
        }
        else
        {
            HintWithAssets.instance.SetStepNotDone(pieces[id].step);
        }
        // Child id of this object and maleKuglice[id] both show piece id, so their order must
        // match the pieces list.
        transform.GetChild(id).GetComponent<SpriteRenderer>().sprite = colors[pieces[id].pieceID];
        maleKuglice[id].GetComponent<SpriteRenderer>().sprite = colors[pieces[id].pieceID];
        CheckFinish();
    }

    private void CheckFinish()
    {
        // Returns at the first unmatched piece, so an empty list counts as solved.
        for (int i = 0; i < pieces.Count; i++)
        {
            if (pieces[i].pieceID != pieces[i].finalID)
            {
                return;
            }
        }
        Finish();
    }

    private void Finish()
    {
        Debug.Log("<color=blue>All Done!</color>");
        HintWithAssets.instance.SetStepsDone(0);
        HintWithAssets.instance.SetStepsDone(1);
        HintWithAssets.instance.SetStepsDone(2);
        transform.parent.parent.GetComponent<MiniGameContrloller>().DeactivateListenerOnClose(4);
        pointer.SetActive(false);
        Invoke("DelayFinish", 1.3f);
        // The background collider stays off while the box animates and is enabled again in
        // OpenBoxDelay.
        background.enabled = false;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<BoxCollider>() != null)
            {
                // The children's colliders are destroyed, not disabled, so re-enabling the
                // background later does not restore them.
                Destroy(transform.GetChild(i).GetComponent<BoxCollider>());
            }
        }
        Destroy(transform.parent.parent.GetComponent<BoxCollider>());
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
    private void DelayFinish()
    {
        transform.parent.GetComponent<SetAnimationBool>().setBoolFalse("Front");
        Invoke("OpenBoxDelay", 1);
    }
    private void OpenBoxDelay()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.OTVARANJE_RAZVODNE_KUTIJE);
        Invoke("DisableConstantForce", 0.8f);
        // The box moves under its own physics from activation until DisableConstantForce freezes
        // it 0.8 seconds later; its collider is enabled at 0.5 seconds.
        Invoke("EnableCollider", 0.5f);
        openBox.SetActive(true);
        openBox.GetComponent<BoxCollider>().enabled = false;
        background.enabled = true;
    }
    private void EnableCollider()
    {
        openBox.GetComponent<BoxCollider>().enabled = true;
    }
    private void DisableConstantForce()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PLOCICE_GRESKA_RESTART);
        openBox.GetComponent<ConstantForce>().enabled = false;
        openBox.GetComponent<Rigidbody>().useGravity = false;
        openBox.GetComponent<Rigidbody>().isKinematic = true;
    }
}
