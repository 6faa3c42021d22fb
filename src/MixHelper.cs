/*
 * Holds three drum AudioSource references assigned in the Inspector.
 */
using UnityEngine;

public class MixHelper : MonoBehaviour {
    public AudioSource drumBig, drumSmall, drumSplash;

    public void PlayMix() {
    }
}
