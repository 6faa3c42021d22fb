using UnityEngine;

public class StopSoundTimeScale : MonoBehaviour {

    bool paused;
	// Use this for initialization
	void Start () {
        // Starts paused; it only resumes after a zero time scale is seen and then lifted.
        GetComponent<AudioSource>().Pause();
    }

    // Update is called once per frame
    void Update () {
        if (Time.timeScale == 0)
        {
            paused = true;
            GetComponent<AudioSource>().Pause();
        }
        else if(paused)
        {
            GetComponent<AudioSource>().UnPause();
        }
	}
}
