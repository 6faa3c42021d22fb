/*
 * Each time the object is enabled, restarts a coroutine that waits 0.05 seconds and then projects
 * pointLeftBottom and pointUpRight through hudKamera, reading the screen x and y of both corner
 * points.
 */
using System.Collections;
using UnityEngine;

public class SendPositionForCTAButton : MonoBehaviour
{
    public Transform pointLeftBottom;
    public Transform pointUpRight;
    public Camera hudKamera;

    void OnEnable()
    {
        StopCoroutine("SetPositionForCTA");
        StartCoroutine("SetPositionForCTA");
    }

    void OnDisable()
    {

    }

    IEnumerator SetPositionForCTA()
    {
        yield return new WaitForSeconds(0.05F);
        float getX = hudKamera.WorldToScreenPoint(this.pointLeftBottom.position).x;
        float getY = hudKamera.WorldToScreenPoint(this.pointLeftBottom.position).y;
        float getX2 = hudKamera.WorldToScreenPoint(this.pointUpRight.position).x;
        float getY2 = hudKamera.WorldToScreenPoint(this.pointUpRight.position).y;
    }
}
