/*
 * Sends named events to the Android side: PushEvent logs each key to the Unity console and, only
 * when the app runs on Android, calls pushEvent with the key on the current Unity activity. The
 * UnityPlayer Java class is looked up on first use and cached in a static field for later calls.
 */
using UnityEngine;

public class EventPush
{
    private static AndroidJavaClass unityPlayer = null;
    private static AndroidJavaClass adEventReport = null;


    private static AndroidJavaClass getEventReport()
    {
        if (adEventReport == null)
        {
            adEventReport = new AndroidJavaClass("com.easy.event.EventReport");
        }
        return adEventReport;
    }

    private static AndroidJavaClass getUnityPlayer()
    {
        if (unityPlayer == null)
        {
            unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        }
        return unityPlayer;
    }

    private static AndroidJavaObject getCurrentActivity()
    {
        return getUnityPlayer().GetStatic<AndroidJavaObject>("currentActivity");
    }

    public static void PushEvent(string key)
    {
        Debug.Log("event:" + key);
        if (Application.platform == RuntimePlatform.Android)
        {
            getCurrentActivity().Call("pushEvent", key);   
        }
    }
}
