/*
 * Writes the level's elapsed time into this object's Text as mm:ss on every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTimer : MonoBehaviour
{
    void Update()
    {
        if(Level.instance!=null)
        {
            float time = Level.instance.timePass;
            // The cast applies before % and /, so 125.7 seconds becomes 125, which gives 2 minutes
            // and 5 seconds, shown as 02:05.
            int sec = (int)time % 60;
            int min = (int)time / 60;

            Debug.Log("secounds=" + sec + " minutes=" + min);

            GetComponent<Text>().text = string.Format("{0:00}", min) + ":" + string.Format("{0:00}", sec);
        }
    }
}
