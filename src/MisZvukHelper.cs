/*
 * Plays the rat squeak when GameSounds[93] is not already playing, and keeps this collider off
 * while any AssetBar entry is selected.
 */
using UnityEngine;

public class MisZvukHelper : MonoBehaviour {
    public void CheckIfSelected() {
        if (!SoundsController.soundsController.GameSounds[93].Clip.isPlaying) {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.RAT_SQUEAK);
        }
    }

    private void Update() {
        if (AssetBar.selected != null) {
            GetComponent<BoxCollider>().enabled = false;
        } else {
            GetComponent<BoxCollider>().enabled = true;
        }
    }
}
