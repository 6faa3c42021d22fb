using UnityEngine;

public class ContinueButtonHelper : MonoBehaviour
{
    public AudioSource audioSx;
    /// <summary>
    /// Ovi pozivi se šalju sa continue buttona kada se klikne na njega (preko svih metoda proveravam da li je sound dozvoljen u igrici)
    /// </summary>
    public void CheckIfPlaySound ()
    {
        // Sound defaults to on when the preference has never been saved.
        if (PlayerPrefsX.GetBool("sound", true))
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.MAIN_BUTTON_CLICK);
        }   
    }
}
