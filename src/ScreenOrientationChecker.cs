/*
 * Raises the static OnScreenRotated event with the current orientation whenever Unity reports that
 * this object's RectTransform dimensions changed.
 */
using System;
using UnityEngine;

public class ScreenOrientationChecker : MonoBehaviour
{
    public static event Action<ScreenOrientation> OnScreenRotated;

    private void Awake()
    {
        Debug.Log("Awake");
    }

    private void OnRectTransformDimensionsChange()
    {
        var orientation = GetScreenOrientation();
        Debug.Log("Current orientation: " + orientation);

        if (OnScreenRotated != null)
            OnScreenRotated(orientation);
    }

    ScreenOrientation GetScreenOrientation()
    {
        if (Application.isEditor)
        {
            // In the editor the orientation comes from the aspect: 1080x1920 gives Portrait,
            // 1920x1080 gives LandscapeLeft, and a square screen counts as Portrait.
            if (Screen.width <= Screen.height)
                return ScreenOrientation.Portrait;

            return ScreenOrientation.LandscapeLeft;
        }
        else
            return Screen.orientation;
    }
}
