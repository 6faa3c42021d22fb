/*
 * Plays collision sounds chosen by the other object's name. "Walls" gets one sound, every name
 * except "wRight" and "wasd" starts the bounce sound and stops it 0.2 s later, and "blocker" also
 * plays the falling-key sound.
 */
using UnityEngine;

public class CollisionHelper : MonoBehaviour
{
    private void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Equals("Walls"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.PAD_KNJIGA_NA_POD);
        }
        else if (col.gameObject.name != "wRight" && col.gameObject.name != "wasd")
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.ODSKAKANJE_LOPTE);
            Invoke("StopBounceSound", 0.2f);


        }
        if (col.gameObject.name.Equals("blocker"))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.FALLING_KEY);     
        }
    }

    void StopBounceSound()
    {
        SoundsController.soundsController.StopSound(SoundsController.SOUND_IDS.ODSKAKANJE_LOPTE);
    }

}
