/*
 * Initializes the APSDK from Start with one combined ID, echoes each message to the console and an
 * on-screen Text, and exposes two public scene-loading methods.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using AppicPlay;

public class APSDKLaunch : MonoBehaviour {

    public Text logText;

    private string appID = "YOUR_APP_ID";
    private string channelID = "test_ad";

    // Use this for initialization
    void Start () {
        doInit();
    }

    private void doInit()
    {
        // Both parts are joined with a hyphen, so appID "abc" and channel "test_ad" give
        // "abc-test_ad".
        APSDK.init(appID + "-" + channelID);

        log("APSDK init using appID: " + appID + ", channelID: " + channelID);
    }

    // Update is called once per frame
    void Update () {
        
    }

    public void gotoADTestScene()
    {
        SceneManager.LoadScene("APSDK_ADTestScene");
    }

    public void gotoPubTestScene()
    {
        SceneManager.LoadScene("APSDK_PubTestScene");
    }

    private void log(string logMsg)
    {
        Debug.Log(logMsg);
        logText.text = logText.text + "\n" + logMsg;
    }
}
