/*
 * Drives a persistent loading screen and then the game scene. Awake keeps the loader, its loading
 * screen, the native object and the loading camera alive across scene changes, and fits the
 * camera's field of view to the screen. Start then runs LoadNewScene, which keeps the master mixer
 * silent during the wait and the asynchronous load, shows the native object's first child, and
 * swaps the loading-screen children before restoring sound. PustiReklamu tears the loading objects
 * down and hands rendering to the camera tagged MainCamera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    public GameObject native;
    public Camera loadingCam;
    public GameObject loadingScreen;
    public Text continueTextField;
    public Font koreanFont;
    public string scene = "";
    public float loadingTime;
    private bool loadScene=false;
    public static string continueLocalization;
    public AudioMixer mixer;

    void Awake()
    {
        DontDestroyOnLoad(this);
        DontDestroyOnLoad(loadingScreen);
        DontDestroyOnLoad(native);
        DontDestroyOnLoad(loadingCam.gameObject);
        SetLodingCamFOV();
    }
    private void SetLodingCamFOV()
    {
        float aspect = (float)Screen.height / (float)Screen.width;
        // FOV grows linearly with height/width, e.g. 1080/1920 = 0.5625 gives about 49.75.
        float newFOV = 75.960175f * aspect + 7.0198717f;
        loadingCam.fieldOfView = newFOV;
        NativeInterstitialAdController.nativeInterstitialAdController.SetCloseBtnCollider(newFOV);
    }
    void Start()
    {
        UnityHasStarted();
        StartCoroutine(LoadNewScene());
    }
    IEnumerator LoadNewScene()
    {
        // -80 dB is the mixer's silence floor, held until the final step below.
        mixer.SetFloat("master", -80f);
        yield return new WaitForSeconds(2f);
        AsyncOperation async = Application.LoadLevelAsync(scene);
        while (!async.isDone)
        {
            yield return null;
        }
        native.transform.GetChild(0).gameObject.SetActive(true);
        yield return new WaitForSeconds(loadingTime);
        loadingScreen.transform.GetChild(1).gameObject.SetActive(false);
        loadingScreen.transform.GetChild(0).gameObject.SetActive(true);
        SoundsController.soundsController.UnmuteAll();
        mixer.SetFloat("master", 0f);
    }
    
    public void PustiReklamu()
    {
        if(CommunicationController.communicationController!=null)
        {
            // Destroy is deferred to frame end, so GetChild(1) still finds the original second
            // child here.
            Destroy(transform.GetChild(0).gameObject);
            Destroy(transform.GetChild(1).gameObject);
            Destroy(loadingScreen);
            Destroy(loadingCam.gameObject);
            GameObject.FindWithTag("MainCamera").GetComponent<Camera>().enabled=true;
            Debug.Log("____ PustiReklamu ShowInterstitial");
        }
        
    }
    public void UnityHasStarted()
    {
    }

}
