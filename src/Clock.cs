/*
 * Sets three clock hands from the system time at start and every frame unless timeScale is 0.
 * Negative Z turns hands clockwise; 15 seconds gives -90 degrees. The hour hand uses only Hour
 * over 12 plus a fixed 122 degrees, so 14:00 gives -420 + 122 = -298 degrees.
 */
using UnityEngine;

public class Clock : MonoBehaviour
{

    public GameObject secondsArm;
    public GameObject minutesArm;
    public GameObject hoursArm;

    private void Start()
    {
        secondsArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Second / 60f * 360));
        minutesArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Minute / 60f * 360));
        hoursArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Hour / 12f * 360) + 122);
    }

    private void Update()
    {
        if (Time.timeScale != 0)
        {
            secondsArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Second / 60f * 360));
            minutesArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Minute / 60f * 360));
            hoursArm.transform.localRotation = Quaternion.Euler(0, 0, -(System.DateTime.Now.Hour / 12f * 360) + 122);
        }
    }
}
