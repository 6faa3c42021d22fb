/*
 * Moves an arrow along its local right axis once Fire sets canGo, and starts its fade 1.3 seconds
 * after firing. Trigger contacts decide what happens next: a wall stops it, a wood wall stops it
 * and attaches it to wallWood, and the rope sets off physics on the rope, clears the crossbow's
 * walls, updates the asset bar and hint steps, and plays a sound 0.6 seconds later.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
    public bool canGo;
    public Crossbow cb;
    public GameObject wallWood;
    private void Update()
    {
        if (canGo)
        {
            // At 30 units per second scaled by frame time, the arrow covers about 39 units before
            // the fade starts at 1.3 seconds.
            transform.position += transform.right * Time.deltaTime * 30;
        }
    }

    public void Fire()
    {
        canGo = true;
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ISPALJIVANJE_STRELE);
        Invoke("Delay", 1.3f);
    }

    private void Delay()
    {
        GetComponent<FadeInSprite>().FadeOut();
        // Destroy is delayed one second after the fade starts, so the arrow lives about 2.3
        // seconds after Fire.
        Destroy(gameObject, 1);
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.name.Equals("wall"))
        {
            canGo = false;
        }
        if (col.name.Equals("wallWood"))
        {
            canGo = false;
            Debug.Log("Wall wood");
            // Parenting keeps the stopped arrow moving with the wood wall.
            transform.parent = wallWood.transform;

        }
        if (col.name.Equals("Rope"))
        {
            cb.ClearWalls();
            col.enabled = false;
            AssetBar.instance.RemoveFromAssets(AssetBar.instance.assets[4]);
            HintWithAssets.instance.SetStepDone(38);
            HintWithAssets.instance.SetStepDone(39);
            col.GetComponent<Rigidbody>().useGravity = true;
            col.GetComponent<Rigidbody>().isKinematic = false;
            col.GetComponent<ConstantForce>().enabled = true;
            Invoke("DelaySound", 0.6f);
        }

    }

    private void DelaySound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.STAVLJANJE_CEVI_NA_USISIVAC);
    }
}
