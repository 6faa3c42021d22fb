/*
 * Runs the pot lid step. Hovering with the Rukavica asset selected and releasing the mouse button
 * emits steam, turns off the pot's colliders and fades the lid sprite out. Update then moves the
 * key to KljucPos and turns on its collider when it arrives.
 */
using UnityEngine;

public class Serpa : MonoBehaviour
{
    bool once;

    bool fade;

    bool lerp;

    public GameObject steamParticle;

    public float speed;

    public GameObject Kljuc;
    public BoxCollider SerpaCol;

    public Transform KljucPos;

    Vector3 startPos;

    public GameObject rukavicaUAssetBaru;

    bool mouseIsOver;
    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (lerp)
        {
            // speed is a step per frame and is not scaled by frame time, so the key moves faster
            // at higher frame rates.
            Kljuc.transform.position = Vector3.MoveTowards(Kljuc.transform.position, KljucPos.position, speed);

            if (Kljuc.transform.position == KljucPos.transform.position)
            {
                Kljuc.GetComponent<BoxCollider>().enabled = true;
                lerp = false;
            }
        }

        if (fade)
        {
            Color col = GetComponent<SpriteRenderer>().color;

            // At 0.035 per frame, a fully opaque lid is gone after 29 frames.
            col.a -= 0.035f;

            GetComponent<SpriteRenderer>().color = col;

            if (col.a <= 20)
            {
                lerp = true;
            }

            if (col.a <= 0)
            {
                fade = false;
            }
        }

        if(mouseIsOver && AssetBar.selected!=null)
        {
            // GetMouseButtonUp is true only on the frame of release, so one release triggers one
            // use.
            if (AssetBar.selected.name.Equals("Rukavica") && Input.GetMouseButtonUp(0))
            {
                Press();
                Check();
                // Select is called twice in a row on the glove item.
                rukavicaUAssetBaru.GetComponent<AssetBarItem>().Select();
                rukavicaUAssetBaru.GetComponent<AssetBarItem>().Select();
            }
        }
    }

    public void Press()
    {
        Vector3 particlePos = SerpaCol.gameObject.transform.position;
        particlePos.y += 0.6f;

        // Steam appears 0.6 units above the pot collider and is parented under the first child of
        // this object's parent.
        Instantiate(steamParticle, particlePos, Quaternion.identity, transform.parent.transform.GetChild(0));

        // The lid sound plays only on the first press.
        if (!once)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.POT_LID_OPENED);
            once = true;
        }
    }

    public void Check()
    {
        // The key's world z is set to 8 before it starts moving.
        Kljuc.transform.position = new Vector3(Kljuc.transform.position.x, Kljuc.transform.position.y, 8);
        GetComponent<BoxCollider>().enabled = false;
        SerpaCol.enabled = false;

        

        fade = true;

    }

    private void OnMouseOver()
    {
        // These hover callbacks keep the flag that Update needs, because the button release is
        // read there.
        mouseIsOver = true;
    }

    private void OnMouseExit()
    {
        mouseIsOver = false;
    }
}
