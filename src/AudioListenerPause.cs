/*
 * Every frame, pauses audio listener output while time scale is exactly zero and resumes it
 * otherwise.
 */
using UnityEngine;

public class AudioListenerPause : MonoBehaviour
{
    void Update()
    {
        if (Time.timeScale == 0)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }
    }
}
