// The start: plays the host's part for the boot of the game, as Unity starts the first scene of
// the build. It registers the scene list, builds each scene's objects with the game's start
// classes and their inspector fields, and runs frames until the boot has loaded the game's scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using WelraRia;

public static class Program
{
    public const string Splash = "Splash", Loading = "Loading", Game = "Game";
    /// <summary>
    /// RegisterScenes creates this mixer. BuildLoading hands the same instance to SoundsController,
    /// MusicController and SceneLoader, and Main's check reads its "master" value. RegisterScenes
    /// therefore has to run before the first frame, or the check's GetFloat call meets a null
    /// mixer.
    /// </summary>
    public static AudioMixer mixer;

    public static void Main(string[] args)
    {
        // Registration comes first so that the scene builders exist and the mixer is set before
        // StartScene and the frame check use them.
        RegisterScenes();
        SceneManager.StartScene(0);
        // The player agrees to the privacy policy when it shows, as a user taps Agree.
        string seen = "";
        bool done = Engine.RunUntil(() =>
        {
            GameObject policy = GameObject.Find("PolicyWindow");
            VideoPlayer vp = UnityEngine.Object.FindObjectOfType<VideoPlayer>();
            mixer.GetFloat("master", out float master);
            // Integer division rounds the frame number down to a multiple of 30, so the status
            // text changes about once per 30 frames: frame 47 gives 47 / 30 * 30 = 30. When no
            // VideoPlayer is found, the text shows -1.
            string now = "video frame " + (vp != null ? vp.frame / 30 * 30 : -1) + ", policy window " + (policy != null ? "shown" : "hidden") + ", mixer master " + master + " dB";
            // Logs only when the status differs from the last logged one; the assignment inside
            // the call stores the new text in seen.
            if (now != seen) Debug.Log("[player] t=" + Time.time.ToString("0.00") + "s " + (seen = now));
            // Agree is clicked only once the window's CanvasGroup is fully opaque. It is found by
            // the child name "Agree" that BuildSplash gives it, and the click is sent again on
            // every frame while the window stays fully shown.
            if (policy != null && policy.GetComponent<CanvasGroup>().alpha >= 1f)
                ExecuteEvents.Execute(policy.transform.Find("Agree").gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            // The boot counts as finished only when three things hold at once: the Game scene is
            // active, the mixer's master reads exactly 0 dB, and no ValvalioVideoSplash is left.
            // If GetFloat returns false, the check fails.
            return SceneManager.GetActiveScene().name == Game && mixer.GetFloat("master", out float v) && v == 0f
                && UnityEngine.Object.FindObjectOfType<ValvalioVideoSplash>() == null;
        }, 60f);
        Debug.Log(done ? "Boot finished: " + Game + " scene loaded, policy_agreed=" + UnityEngine.PlayerPrefs.GetInt("policy_agreed") : "Boot did not finish");
        // Exit code is 0 when the boot finished and 1 otherwise.
        Environment.ExitCode = done ? 0 : 1;
    }

    public static void RegisterScenes()
    {
        // Each call replaces the shared mixer with a new one, and builders that run later pick up
        // the new instance.
        mixer = new AudioMixer { name = "Master" };
        SceneManager.RegisterScene(Splash, BuildSplash);
        SceneManager.RegisterScene(Loading, BuildLoading);
        // The Game scene holds only a camera tagged MainCamera.
        SceneManager.RegisterScene(Game, () => New("Main Camera", null, typeof(Camera)).tag = "MainCamera");
    }

    /// <summary>
    /// Returns the object inactive, with its components added, parented without keeping its world
    /// position. Callers fill fields first and activate afterwards, so in Unity the components'
    /// Awake and OnEnable see the filled fields.
    /// </summary>
    static GameObject New(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // Scene 0: the splash video with the privacy consent window, and the logo choosing the language.
    static void BuildSplash()
    {
        GameObject splash = New("VideoSplash", null, typeof(VideoPlayer), typeof(Canvas));
        GameObject canvas = splash;
        GameObject policy = New("PolicyWindow", canvas.transform, typeof(CanvasGroup));
        GameObject agree = New("Agree", policy.transform, typeof(Image), typeof(Button));
        // PolicyWindow and LoadingWindow stay inactive while their children are activated, so
        // those children appear only once their parent is switched on.
        agree.SetActive(true);
        GameObject loadingWindow = New("LoadingWindow", canvas.transform);
        GameObject spinner = New("Spinner", loadingWindow.transform, typeof(Image));
        spinner.SetActive(true);
        GameObject tips = New("HealthTips", canvas.transform, typeof(Text));
        tips.SetActive(true);
        GameObject video = New("VideoTexture", canvas.transform, typeof(RawImage));
        video.SetActive(true);

        // 90 frames at 30 frames per second make a three-second clip.
        splash.GetComponent<VideoPlayer>().clip = new VideoClip { name = "splash", frameCount = 90, frameRate = 30 };
        var vs = splash.AddComponent<ValvalioVideoSplash>();
        // Both scene names point at Loading.
        vs.nextSceneName = Loading; vs.showPolicySceneName = Loading;
        // Set works through reflection, so these names must match fields declared on
        // ValvalioVideoSplash exactly, public or not.
        Set(vs, "videoTexture", video); Set(vs, "policyWindow", policy); Set(vs, "buttonAgree", agree.GetComponent<Button>());
        Set(vs, "loadingWindow", loadingWindow); Set(vs, "spinningHandle", spinner.GetComponent<Image>());
        Set(vs, "textHealthTips", tips.GetComponent<Text>()); Set(vs, "isShowLoadingWindow", true);

        GameObject logo = New("Logo", null, typeof(Image), typeof(LogoHelper));
        logo.GetComponent<LogoHelper>().logos = new[] { new Sprite { name = "logo" } };
        logo.SetActive(true);
        // The splash root is activated last, after all of its fields are in place.
        splash.SetActive(true);
    }

    // Scene 1: the loader, which mutes the mixer's master, loads the game's scene and unmutes.
    static void BuildLoading()
    {
        GameObject cam = New("LoadingCamera", null, typeof(Camera));
        GameObject screen = New("LoadingScreen", null);
        New("Continue", screen.transform, typeof(Text));
        // Of the loading screen's two texts, only "Loading" starts active; "Continue" stays
        // inactive.
        New("Loading", screen.transform, typeof(Text)).SetActive(true);
        GameObject native = New("Native", null);
        New("NativeAd", native.transform);
        GameObject nativeAd = New("NativeInterstitial", null, typeof(NativeInterstitialAdController));
        var nia = nativeAd.GetComponent<NativeInterstitialAdController>();
        nia.nativeAdImage = New("AdImage", nativeAd.transform, typeof(Image)).GetComponent<Image>();
        nia.nativeAdIcon = New("AdIcon", nativeAd.transform, typeof(Image)).GetComponent<Image>();
        nia.xCloseButton = New("Close", nativeAd.transform, typeof(Image), typeof(Button), typeof(BoxCollider)).GetComponent<Button>();
        nia.bgColiderBtn = New("Background", nativeAd.transform, typeof(Image), typeof(Button)).GetComponent<Button>();

        GameObject sounds = New("SoundsController", null);
        var sc = sounds.AddComponent<SoundsController>();
        sc.mixer = mixer;
        // Makes one SoundClass per SOUND_IDS value, in the enum's order, each with its own active
        // child AudioSource named after the id.
        sc.GameSounds = Enum.GetValues(typeof(SoundsController.SOUND_IDS)).Cast<SoundsController.SOUND_IDS>().Select(id =>
        {
            GameObject s = New(id.ToString(), sounds.transform, typeof(AudioSource));
            s.SetActive(true);
            return new SoundsController.SoundClass { Clip = s.GetComponent<AudioSource>(), SoundID = id };
        }).ToArray();

        GameObject music = New("MusicController", null);
        var mc = music.AddComponent<MusicController>();
        mc.mixer = mixer; mc.mainOne = true;
        mc.room = new MusicController.RoomLevelFinal();
        mc.room.Add(new MusicController.RoomLevel { name = "Menu" });
        New("MenuMusic", music.transform, typeof(AudioSource)).SetActive(true);

        GameObject loader = New("SceneLoader", null);
        var sl = loader.AddComponent<SceneLoader>();
        sl.native = native; sl.loadingCam = cam.GetComponent<Camera>(); sl.loadingScreen = screen;
        // The loader targets the Game scene, the same name that Main's check waits for.
        sl.mixer = mixer; sl.scene = Game; sl.loadingTime = 1f;
        // The roots are activated together at the end, after every field above is set; children
        // activated earlier become active in the hierarchy only now.
        foreach (GameObject go in new[] { cam, screen, native, nativeAd, sounds, music, loader }) go.SetActive(true);
    }

    static void Set(object target, string field, object value)
    {
        // GetField gives null for a name the target's own type does not declare, and private
        // fields of base types are never found. SetValue then throws NullReferenceException, and a
        // value of the wrong type throws ArgumentException.
        target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
    }
}
