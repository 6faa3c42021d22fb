/*
 * Fuse box handlers that react to the item currently selected in AssetBar. A GlinericaAsset
 * selection fires onOtherEnter on TriggerObj's TriggerEventTwo, and an OsiguracAsset selection
 * fires atmc.onDestinationRelesed. After TurnFadeOn, Update copies zoomX10's color onto
 * praznoMesto every frame, so the two sprites fade together.
 */
using UnityEngine;

public class FuseBox : MonoBehaviour
{
    public GameObject glinericaMove;
    public GameObject TriggerObj;

    public AssetItemMouseController atmc;

    public GameObject[] objectsToCheck;

    bool openFuseBox;

    public Animator anim;
    public BoxCollider FuseBoxCollider;

    public BackgroundController bc;


    public SpriteRenderer praznoMesto;
    public SpriteRenderer zoomX10;
    bool fade = false;
    GameObject zoom;
    private void Update()
    {
        if (fade)
        {

           praznoMesto.color =zoomX10.color ;

            if (praznoMesto.color.a <= 0 && praznoMesto.color.a >= 255)
                fade = false;
        }
    }

    public void TurnFadeOn()
    {
        fade = true;
    }

    public void CheckPokvaren()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "GlinericaAsset")
        {
            TriggerObj.GetComponent<TriggerEventTwo>().onOtherEnter.Invoke();
        }
    }

    public void CheckOsigurac()
    {
        if (AssetBar.selected != null && AssetBar.selected.name == "OsiguracAsset")
        {
            atmc.onDestinationRelesed.Invoke();
        }
    }

    public void DelayBoxCollider()
    {
        // Removing this object's collider first stops collider-based input on the box. Invoke then
        // plays the achievement sound one second later.
        Destroy(GetComponent<BoxCollider>());

        // The method is found by name, so renaming PlayAchievementSound breaks it silently.
        Invoke("PlayAchievementSound", 1f);
    }

    void PlayAchievementSound()
    {
        SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ACHIEVEMENT);
    }
}
