/*
 * Keeps the object on a horizontal track, with local x clamped to 1.44–4.787 and y held at -2.06.
 * Each exit from the object named KosilicaTrigger spawns a leaf and raises Natpis alpha by 0.35.
 * At full alpha, the achievement sound plays and the trigger is disabled. Clicking with FuelAsset
 * selected enables that trigger and fires the destination-released event.
 */
using UnityEngine;

public class Kosilica : MonoBehaviour 
{
    public SpriteRenderer Natpis;
    public BoxCollider kosilicaTrigger;
    public AssetItemMouseController aimc;

    bool fuel;


    public GameObject leaf;


    private void Start()
    {
        fuel = false;
    }

    void Update ()
    {
        if (transform.localPosition.x >= 4.787f)
        {
            Vector3 pos = transform.localPosition;
            pos.x = 4.787f;
            transform.localPosition = pos;
        }

        if (transform.localPosition.x <= 1.44f)
        {
            Vector3 pos = transform.localPosition;
            pos.x = 1.44f;
            transform.localPosition = pos;
        }

        // y is forced back to -2.06 on any frame where it differs, so the object only ever moves
        // along x.
        if (transform.localPosition.y != -2.06f)
        {
            Vector3 pos = transform.localPosition;
            pos.y = -2.06f;
            transform.localPosition = pos;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == "KosilicaTrigger")
        {
            Quaternion rot = new Quaternion(Quaternion.identity.x, Quaternion.identity.y, 75, Quaternion.identity.w);
            GameObject a = Instantiate(leaf, transform.position, Quaternion.identity, transform.parent);
            Color col = Natpis.color;
            // From alpha 0, exits give 0.35, 0.7 and then 1.05, so the third pass completes the
            // sign.
            col.a = col.a + 0.35f;
            Natpis.color = col;
            if(col.a >= 1)
            {
                SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
                kosilicaTrigger.enabled = false;
            }
        }
    }

    public void Click()
    {
        if (AssetBar.selected != null)
        {
            if (AssetBar.selected.name == "FuelAsset")
            {
                // Clicking enables the trigger but does not set fuel. Only Fuel sets the flag that
                // Press reads.
                kosilicaTrigger.enabled = true;
                aimc.onDestinationRelesed.Invoke();
                
            }
        }
    }

    public void Fuel()
    {
        fuel = true;
    }

    public void Press()
    {
        if (fuel)
        {
            // Fuelled, it plays the running sound. Without fuel and with no item selected, it
            // plays the no-fuel sound instead.
            SoundsController.soundsController.GameSounds[104].Clip.Play();
        }else if (AssetBar.selected == null){
            SoundsController.soundsController.GameSounds[103].Clip.Play();
        }
    }

    /// <summary>
    /// Stops only the clip that Press plays when fuelled.
    /// </summary>
    public void Release()
    {
        SoundsController.soundsController.GameSounds[104].Clip.Stop();
    }

	
}
