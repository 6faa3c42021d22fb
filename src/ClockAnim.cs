/*
 * Turns three hand transforms around z to show the local time. Analog mode feeds fractional totals
 * so the hands sweep; otherwise whole hours, minutes and seconds make them step.
 */
using System;
using UnityEngine;

public class ClockAnim : MonoBehaviour {
    /// <summary>
    /// Degrees per unit, negative: 360/12 per hour and 360/60 per minute or second. Example: 3:30
    /// in analog mode gives 3.5 * -30 = -105°.
    /// </summary>
    private const float hoursToDegrees = -30f;
    private const float minutesToDegrees = -6f;
    private const float secondsToDegrees = -6f;

    public Transform hours, minutes, seconds;

    public bool analog;

    private void Update()
    {
        if (analog){
            var time = DateTime.Now.TimeOfDay;
            
            hours.localRotation  = Quaternion.Euler(0f, 0f, (float)time.TotalHours * hoursToDegrees);
            minutes.localRotation= Quaternion.Euler(0f, 0f, (float)time.TotalMinutes * minutesToDegrees);
            seconds.localRotation= Quaternion.Euler(0f, 0f, (float)time.TotalSeconds * secondsToDegrees);
        }
        else{
            var time = DateTime.Now;

            hours.localRotation  = Quaternion.Euler(0f, 0f, (float)(time.Hour * hoursToDegrees));
            minutes.localRotation= Quaternion.Euler(0f, 0f, (float)time.Minute * minutesToDegrees);
            seconds.localRotation= Quaternion.Euler(0f, 0f, (float)time.Second * secondsToDegrees);
        }
    }
}
