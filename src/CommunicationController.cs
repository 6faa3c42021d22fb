/*
 * Connects the game to the native platform layer and keeps the DontDestroyOnLoad object alive
 * across scenes. Outgoing requests such as notifications, shares, toasts and saved-preference
 * writes go to the Android activity through CallActivity. Public string-taking methods receive
 * results back: video ad availability, interstitial outcomes, store prices and cloud-save status.
 * Awake updates session, install-time and play-time bookkeeping in PlayerPrefs and sets ad-pacing
 * intervals from built-in strings. ShowInterstitial applies purchase, rate-prompt, level-count and
 * elapsed-time rules, then hands off to InterstitialOpened, which notifies InterstitialController
 * and either fires the next-level event or schedules GameSceneReady. Purchases go from
 * Buy_Consumable_InApp to ConsumableInAppBought, which credits coins and sets up the AfterBuy
 * panel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The constructor stores the instance in the static communicationController before Awake runs, so
/// other scripts can reach it without a scene lookup.
/// </summary>
public class CommunicationController : MonoBehaviour{
    public GameObject noConnectionScreen;

    /// <summary>
    /// Static handle assigned in the constructor; if more than one instance is created, the last
    /// one constructed is the one stored.
    /// </summary>
    public static CommunicationController communicationController;

    /// <summary>
    /// UTC seconds since the Unix epoch at the start of the current foreground span. Awake sets it,
    /// and each resume after the first resets it; OnApplicationPause subtracts it to get the
    /// seconds played.
    /// </summary>
    public static double startTimeInGame;

    /// <summary>
    /// Unix seconds of the first launch, persisted under "install_time"; a value of 0 means nothing
    /// has been stored yet.
    /// </summary>
    public static long installTime;
    /// <summary>
    /// Running total of seconds played, loaded from "time_in_game" and increased on every pause.
    /// </summary>
    private int timeInGame;

    public UnityEvent onChurnNoifEnter;
    public OnStart giftScreenOnStart;
    public Text numOfHintsText;
    /// <summary>
    /// Set by GiftScreenOnStart to show which rewards the current gift screen grants; each call
    /// resets both before checking its argument.
    /// </summary>
    public bool coinsGift = false, hintsGift = false;
    
    private string videoAdsLastLocation;
    private string lastInterstitialLocation;
    /// <summary>
    /// Time of the last interstitial reported as opened with a "t" argument. Its default is
    /// DateTime.MinValue, so the first elapsed-seconds check gives a huge value and passes the time
    /// gate.
    /// </summary>
    public static DateTime lastInterstitialTime;
    /// <summary>
    /// Counts non-spinner ShowInterstitial calls that reach the pacing check; InterstitialOpened
    /// resets it to 0 when called with "t".
    /// </summary>
    public static int timesCalled = 0;
    public GameObject rateYesNo;

    private int InterstitialNaNivo_IOS;
    /// <summary>
    /// Separate timer for the spinner location; DateTime.MinValue means no spinner interstitial has
    /// been recorded, and the wait check is then skipped.
    /// </summary>
    public static DateTime lastSpinnerInterstitialTime;
    public static bool interstitialDostupan;

    public bool waitRateGame = false;
    public GameObject AfterBuy;

    /// <summary>
    /// Each array holds every label that shows the same price. The matching callback (Paket1Cena,
    /// PaketSpecialCena and so on) writes the received value into all of them.
    /// </summary>
    public Text [] paket1cenaText, paket2cenaText, paket3cenaText,
                    paketSpecialCenaText, paketSpecialStaraCenaText, paketSpecialBrojCoinaText,
                    paketSpecial_1_CenaText, paketSpecial_1_StaraCenaText, paketSpecial_1_BrojCoinaText,
                    paketSpecial_2_CenaText, paketSpecial_2_StaraCenaText, paketSpecial_2_BrojCoinaText;
    public Text [] paketNoAdsCenaText;

    public Text [] paket1_old_cenaText, paket2_old_cenaText, paket3_old_cenaText,
                    paketSpecial_old_CenaText, paketSpecial_old_StaraCenaText, paketSpecial_old_BrojCoinaText;




    public static int slotID;
    int brojNadjenih;

    public static bool CLOUD_ENABLED;
    public static bool noAdsMode;

    public static string reward = "free_hint";

    public static bool gameIsPaused = false;

    public static bool showSpinnerTimerText = false, showSpinnerTimerTextBuyers = true;

    public static string specialOffer = "3000_3.99"; 

    public int deviceVolume;

    public static bool user_spender = false;
    public static bool remote_config_initialized = false;
    public static bool christmasBool = false;
    public static bool realtime_request = true;

    string elvoTroUrl = "https://apps.apple.com/cn/developer/elvotro/id0000000000";

    /// <summary>
    /// Stays true until the first OnApplicationPause call, so that first call does not overwrite
    /// the start time and play total set in Awake.
    /// </summary>
    bool start = true;
    
    /// <summary>
    /// Default pacing values (levels between interstitials and seconds between them), replaced in
    /// Awake by the Proveri… methods. The AfterLevel pair takes over once progress reaches
    /// afterLevel.
    /// </summary>
    int InterstitialNaNivo = 2;
    int InterstitialNaVreme = 80;
    int InterstitialNaNivoAfterLevel = 2;
    int InterstitialNaVremeAfterLevel = 80;
    int afterLevel = 30;
    int InterstitialNaVreme_IOS = 120;
    int interstitialZaSpinner = 80;
    /// <summary>
    /// Next file index that ProveriBrojSnimljenihFajlova will probe. It starts at 1 and is kept
    /// between calls, so a later call resumes from the first index found missing.
    /// </summary>
    int brojFajlova = 1;

    public CommunicationController(){
        communicationController = this;
    }

    public void Awake () {
        Debug.Log("COMM CONT Awake");
        // Keeps this object, and with it the static reference, valid across scene loads.
        DontDestroyOnLoad(gameObject);

        // broj sesija
        int tmpBrojSesija = PlayerPrefs.GetInt("broj_sesija");
        // Incremented once per Awake; GetInt returns 0 for a missing key, so the first launch
        // stores 1.
        tmpBrojSesija += 1;
        PlayerPrefs.SetInt("broj_sesija",tmpBrojSesija);

        // trenutno vreme u sekundama
        startTimeInGame = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
        
        // vreme provedeno u igri
        timeInGame = PlayerPrefs.GetInt("time_in_game");

        // instalacija/initial open
        installTime = PlayerPrefsX.GetLong("install_time");
        // A 0 here means the key was absent, so the current time, truncated to whole seconds,
        // becomes the install time and is saved.
        if (installTime == 0)
        {
            installTime = (long)startTimeInGame;
            PlayerPrefsX.SetLong("install_time", installTime);
        }

        // user login
        int difference = (int) ((long)startTimeInGame - installTime); 
        // 60*60*24*7 = 604800, so this flag is set once more than seven days have passed since
        // install; the == 0 check means it is written only once.
        if (difference > 60 * 60 * 24 * 7 && PlayerPrefs.GetInt("next_day_login") == 0)
        {
            PlayerPrefs.SetInt("next_day_login", 1);
        } 
        // 86400 seconds is one day. Example: install at 1000 and start at 88000 gives a difference
        // of 87000 > 86400, so "next_day_login_24h" becomes 1.
        if (difference > 60 * 60 * 24 && PlayerPrefs.GetInt("next_day_login_24h") == 0)
        {
            PlayerPrefs.SetInt("next_day_login_24h", 1);
        } 


        // The pacing calls fill the fields that ShowInterstitial and LoadInterstitial read, so
        // they must run before any interstitial request. The other calls log their current values.
        CheckNoAdsMode("");
        ProveriAdsIntervalAfterLevel();
        ProveriAdsIntervalBeforeLevel();
        ProveriAdsIntervalLevel();
        ProveriAdsIntervalSpinner();
        CheckShowSpinnerText();
        CheckEndLevelReward();
        ReturnGirlType();
        CheckRemoteConfigInitialized();
        CheckSpecialOffer();
        CheckSpender();
        CheckChristmas();
    }

    public void SetPricesAgain(){        
    }

    void Start(){

        gameIsPaused = false;

    }

    /// <summary>
    /// Increments the persisted "shop_opened_times" counter, which ConsumableInAppBought later puts
    /// into its userprop array.
    /// </summary>
    public void CountShopOpened(string previousScreen){
        
        int number = PlayerPrefs.GetInt("shop_opened_times");
        number++;
        PlayerPrefs.SetInt("shop_opened_times", number);
    }
    

    /// <summary>
    /// Losing focus marks the game as paused; regaining focus clears the flag.
    /// </summary>
    void OnApplicationFocus(bool hasFocus){
       gameIsPaused = !hasFocus;
    }

    /// <summary>
    /// On pause, adds the seconds since startTimeInGame to the running total and saves it. Example:
    /// start at 1000 and pause at 1300 adds 300. On resume, restarts the span and reloads the saved
    /// total.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){

        gameIsPaused = pauseStatus;
        if(pauseStatus){
            int currentTimeInGame = (int)((DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds - startTimeInGame);
            timeInGame += currentTimeInGame;
            PlayerPrefs.SetInt("time_in_game", timeInGame);
            // Asks the native side to schedule notification 1007 with a 0 argument when the
            // balance is under 200 coins and the coin gift has not been collected.
            if(PlayerPrefsX.GetLong("coins") < 200 && PlayerPrefs.GetInt("coinsCollected") == 0){
                SqueduleNotif(1007, "aaa", 0);
            }
        }else if(!start){
            startTimeInGame = (DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
            timeInGame = PlayerPrefs.GetInt("time_in_game");
        }

        start = false;
    }

    public void ShowLeaderboard(){
    }


    public void GameSceneReady(){
        Debug.Log("inapp GameSceneReady unity");
        // Allows the back/quit dialog. Besides direct calls, it runs by name one second after some
        // interstitial outcomes.
        BackQuitGame.enabledDialog = true;
    }


    /// <summary>
    /// The argument comes from the native side. A prefix "1" or "3" grants that many hints, and the
    /// suffix "_coins" grants 200 coins; both can combine, so "3_coins" gives 3 hints and 200
    /// coins. Each grant registers a listener that clears its native flag when the gift screen is
    /// disabled.
    /// </summary>
    public void GiftScreenOnStart(string arg){
        coinsGift = false;
        hintsGift = false;
        Debug.Log("notif_log unity primio arg=" + arg);
        if(arg.StartsWith("1")){
            Debug.Log("notif_log dodajem 1 hint");
            PlayerPrefs.SetInt("churnCollected", 1);
            PlayerPrefsController.instance.AddHints(1);
            giftScreenOnStart.onDisable.AddListener(delegate { SaveIntPrefAS("churnNotif", 0); });
            numOfHintsText.text = "1";
            hintsGift = true;
        }else if(arg.StartsWith("3")){
            Debug.Log("notif_log dodajem 3 hinta");
            PlayerPrefs.SetInt("churnCollected", 1);
            PlayerPrefsController.instance.AddHints(3);
            giftScreenOnStart.onDisable.AddListener(delegate { SaveIntPrefAS("churnNotif", 0); });
            numOfHintsText.text = "3";
            hintsGift = true;
        }else{
            hintsGift = false;
        }
        
        if(arg.EndsWith("_coins")){
            Debug.Log("notif_log dodajem 200 coina");
            PlayerPrefs.SetInt("coinsCollected", 1);
            coinsGift = true;
            PlayerPrefsController.instance.CoinsPlus(200);
            giftScreenOnStart.onDisable.AddListener(delegate { SaveIntPrefAS("giftCoins", 0); });
        }else{
            coinsGift = false;
        }


        // The test string starts with "d" and does not end in "_coins", so only the 500 hints and
        // 500 skips are added, and onChurnNoifEnter is not invoked.
        if(arg.Equals("dodaj_hintove_i_skipove_za_test")){
            PlayerPrefsController.instance.AddHints(500);
            PlayerPrefsController.instance.AddSkips(500);
        }else{
            onChurnNoifEnter.Invoke();
        }
    }
    
    /// <summary>
    /// Sends the key and value to the native method of the same name; on other platforms
    /// CallActivity only logs.
    /// </summary>
    public void SaveIntPrefAS(string key,int value){
        CallActivity("SaveIntPrefAS", key, value);
    }

    /// <summary>
    /// When there is no network, shows noConnectionScreen instead of opening the page.
    /// </summary>
    public void MoreApps(){
        if(Application.internetReachability == NetworkReachability.NotReachable){
            noConnectionScreen.SetActive(true);
            return;
        }

        Application.OpenURL(elvoTroUrl);
    }

    public void PrivacyPolicy(){
    }

    /// <summary>
    /// Passes the id, text and seconds to the native method of the same name.
    /// </summary>
    public void SqueduleNotif(int notifID,string notifText,int seconds){
        CallActivity("SqueduleNotif", notifID, notifText, seconds);
    }

    public void UnSqueduleNotif(int notifID){
    }


    public void CheckBalanceForChurn(string arg){
        long coins = PlayerPrefsX.GetLong("coins");
    }
    
    public void DefaultShare(){
        CallActivity("DefaultShare");
    }

    public void FacebookShare(){
        CallActivity("FacebookShare");
    }

    public void TwitterShare(){
        CallActivity("TwitterShare");
    }

    public void InstagramShare(){
        CallActivity("InstagramShare");
    }

    public void VisitCompanyPage() {
        CallActivity("VisitCompanyPage");
    }

    public void VisitGamePage() {
    }


    public void FollowOnTwitter() {
        CallActivity("FollowOnTwitter");
    }

    public void FollowOnViber() {
        CallActivity("FollowOnViber");
    }

    public void FollowOnVk() {
        CallActivity("FollowOnVk");
    }

    public void FollowOnVkGame() {
    }

    public void FollowOnLine() {
        CallActivity("FollowOnLine");
    }
    

    public void FollowOnInstagram() {
        CallActivity("FollowOnInstagram");
    }

    public void FollowOnTelegram() {
        CallActivity("FollowOnTelegram");
    }


    public void CallGoogleInvite(){
        CallActivity("CallGoogleInvite");
    }

    public void FriendOnGoogleInvited(string s){
    }

    /// <summary>
    /// Stores the location, then requests a reward video with two callbacks. The first reports a
    /// completed view and the second a close without reward; both go through the same string
    /// handlers the native side uses.
    /// </summary>
    public void PlayVideoAds(string videoLocation){
        videoAdsLastLocation = videoLocation;
        Debug.Log("video_helper_log commCont videoAdsLastLocation " + videoAdsLastLocation);
        ValvalioHub.ShowRewardVideo(() => VideoAdFinished("true"), () => VideoPlayBackClosed("false"));
    }

    /// <summary>
    /// Once a package has been bought, video ads are never marked ready, regardless of
    /// availability.
    /// </summary>
    public void CheckVideoAds() {
        if(PlayerPrefs.GetInt("package_bought") == 1){
            VideoController.VideoAdsAreReady = false;
            return;
        }
        VideoAdsChecked(ValvalioHub.IsRewardVideoAvailable() ? "true" : "false");
    }

    /// <summary>
    /// Only the exact string "true" marks ads ready; anything else clears the flag.
    /// </summary>
    public void VideoAdsChecked(string available) {
        if (available.Equals("true")) {
            VideoController.VideoAdsAreReady = true;
        }else{
            VideoController.VideoAdsAreReady = false;
        }
    }

    public void HandleNoAdsLoaded() {
    }

    public void VideoPlayBackStared(string arg) {

    }

    /// <summary>
    /// Only "false" forwards a failed view to VideoController; other arguments are ignored.
    /// </summary>
    public void VideoPlayBackClosed(string arg){
        Debug.Log("video_helper_log commCont VideoPlayBackClosed arg=" + arg);
        if(arg == "false")
            VideoController.videoController.VideoAdFinished(false);
    }

    /// <summary>
    /// Only "true" forwards a completed view.
    /// </summary>
    public void VideoAdFinished(string watched){
        Debug.Log("video_helper_log commCont VideoPlayBackClosed watched=" + watched);
        if(watched.Equals("true"))
            VideoController.videoController.VideoAdFinished(true);
    }

    /// <summary>
    /// Buyers and no-ads users never reach the pacing rules. For them, START may show the rate
    /// prompt; otherwise the request is reported straight to InterstitialOpened as "false".
    /// </summary>
    public void ShowInterstitial(string interstitialLocation){
        lastInterstitialLocation = interstitialLocation;
        Debug.Log("package_bought=" + PlayerPrefs.GetInt("package_bought") + " noAdsMode=" + noAdsMode);
        if(PlayerPrefs.GetInt("package_bought") == 1 || noAdsMode){
            Debug.Log("interstitial_log - progress=" + PlayerPrefs.GetInt("progress") + " rate_showed=" + PlayerPrefs.GetInt("rate_showed"));
            
            if(interstitialLocation.Equals("START")){
                // rate_showed moves from 0 to 1 to 2. Example: progress 5 with rate_showed 0 shows
                // the prompt and stores 1; later, progress 15 shows it again and stores 2; after
                // that the prompt is no longer offered.
                if(PlayerPrefs.GetInt("progress") > 4 && PlayerPrefs.GetInt("rate_showed") == 0){
                    Debug.Log("interstitial_log - prikazujem rate");
                    PlayerPrefs.SetInt("rate_showed", 1);
                    rateYesNo.SetActive(true);
                    return;
                }
                else if(PlayerPrefs.GetInt("progress") > 14 && PlayerPrefs.GetInt("rate_showed") == 1){
                    Debug.Log("interstitial_log - prikazujem rate");
                    PlayerPrefs.SetInt("rate_showed", 2);
                    rateYesNo.SetActive(true);
                    return;
                }
            }

            InterstitialOpened("false");
            return;
        }

        // Spinner gate: if fewer than interstitialZaSpinner seconds have passed since the last
        // spinner interstitial, the method returns with no callback at all. Example: 30 s ago with
        // an 80 s gap returns and logs 50 s remaining.
        if (interstitialLocation.Equals ("SPINNER")) {
            Debug.Log("interstitial_log spinner zadnji put: " + lastSpinnerInterstitialTime + " razlika: " + (interstitialZaSpinner - ((DateTime.Now - lastSpinnerInterstitialTime).TotalSeconds)) + " zadnji put==minVal:" + (lastSpinnerInterstitialTime == DateTime.MinValue));
            if ((DateTime.Now - lastSpinnerInterstitialTime).TotalSeconds < interstitialZaSpinner && lastSpinnerInterstitialTime != DateTime.MinValue) {
                Debug.Log ("interstitial_log spinner interstitial sacekaj jos " + (interstitialZaSpinner - ((DateTime.Now - lastSpinnerInterstitialTime).TotalSeconds)));
                return;
            }
        } else {
            int inNivoa = InterstitialNaNivo;
            int inVreme = InterstitialNaVreme;
            // From progress afterLevel (30) upward, the AfterLevel pair is used. With the built-in
            // strings, both pairs are 2 levels and 80 seconds.
            if(PlayerPrefs.GetInt("progress") >= afterLevel){
                inNivoa = InterstitialNaNivoAfterLevel;
                inVreme = InterstitialNaVremeAfterLevel;
            }

            // A false result reports no ad and stops before any counting.
            if(!ShowInterstitialFirstEntry()){
                Debug.Log("interstitial_log - ne prikazujem prvu reklamu");
                InterstitialOpened("false");
                return;
            }
            
            Debug.Log("interstitial_log - progress=" + PlayerPrefs.GetInt("progress") + " rate_showed=" + PlayerPrefs.GetInt("rate_showed"));

            // For non-buyers, the START rate prompt uses the same thresholds as above and returns
            // before timesCalled is incremented.
            if(interstitialLocation.Equals("START")){
                if(PlayerPrefs.GetInt("progress") > 4 && PlayerPrefs.GetInt("rate_showed") == 0){
                    Debug.Log("interstitial_log - prikazujem rate");
                    PlayerPrefs.SetInt("rate_showed", 1);
                    rateYesNo.SetActive(true);
                    return;
                }
                else if(PlayerPrefs.GetInt("progress") > 14 && PlayerPrefs.GetInt("rate_showed") == 1){
                    Debug.Log("interstitial_log - prikazujem rate");
                    PlayerPrefs.SetInt("rate_showed", 2);
                    rateYesNo.SetActive(true);
                    return;
                }
                Debug.Log("inapp ShowInterstitial 6");
            }
            // Counts every non-spinner call reaching this point, including START calls, which are
            // exempt from the wait check below.
            timesCalled++;
            Debug.Log("interstitial_log zadnji put: " + lastInterstitialTime + " razlika: " + (inVreme - ((DateTime.Now - lastInterstitialTime).TotalSeconds)));
            // A hint video watched at level end suppresses exactly one interstitial; the flag is
            // consumed here.
            if (VideoController.hintVideoWatched) {
                Debug.Log ("interstitial_log - odgledan hint video na kraju nivoa");
                VideoController.hintVideoWatched = false;
                Debug.Log("inapp ShowInterstitial 7");
                InterstitialOpened ("false");
                return;
            }else if ((DateTime.Now - lastInterstitialTime).TotalSeconds < inVreme || timesCalled < inNivoa) {

                if(!interstitialLocation.Equals("START")){
                    Debug.Log("interstitial_log interstitial sacekaj jos " + (inVreme - (DateTime.Now - lastInterstitialTime).TotalSeconds) + "s i " + (inNivoa - timesCalled) + " nivoa");
                    Debug.Log("inapp ShowInterstitial 8");
                    InterstitialOpened("false");
                    return;
                }
            }
        }
        // Every path that passes the gates ends here, reporting "false" to InterstitialOpened.
        Debug.Log("interstitial_log - POZVAO  ShowInterstitial lastInterstitialLocation=" + lastInterstitialLocation);
        InterstitialOpened("false");

    }

    /// <summary>
    /// Evaluates the same no-ads, spinner and pacing gates as ShowInterstitial but only logs the
    /// results. It returns at once when realtime_request is false.
    /// </summary>
    public void LoadInterstitial(string location) {

        Debug.Log("interstitial_log LoadInterstitial called");
        if(realtime_request == false){
            Debug.Log("interstitial_log realtime_request = false");
            return;
        }
        
        int inNivoa = InterstitialNaNivo;
        int inVreme = InterstitialNaVreme;
        if(PlayerPrefs.GetInt("progress") >= afterLevel){
            inNivoa = InterstitialNaNivoAfterLevel;
            inVreme = InterstitialNaVremeAfterLevel;
        }

        
        if(PlayerPrefs.GetInt("package_bought") == 1 || noAdsMode){
            Debug.Log("interstitial_log NoAdsMode");
        }else{
            if (location.Equals ("SPINNER")) {
                if ((DateTime.Now - lastSpinnerInterstitialTime).TotalSeconds < interstitialZaSpinner && lastSpinnerInterstitialTime != DateTime.MinValue) {
                    Debug.Log ("interstitial_log spinner interstitial sacekaj jos " + (interstitialZaSpinner - ((DateTime.Now - lastSpinnerInterstitialTime).TotalSeconds)));
                }
            } else {
                if ((DateTime.Now - lastInterstitialTime).TotalSeconds < inVreme || timesCalled < inNivoa) {
                    Debug.Log("interstitial_log interstitial sacekaj jos " + (inVreme - (DateTime.Now - lastInterstitialTime).TotalSeconds) + "s i " + (inNivoa - timesCalled) + " nivoa");
                }
            }
        }

    }

    /// <summary>
    /// Any argument starting with "t" marks an interstitial as available; everything else,
    /// including null-free "false", clears the flag.
    /// </summary>
    public void SetInterstitialDostupan(string arg){
        Debug.Log("interstitial_log - UNITY SetInterstitialDostupan primio " + arg);
        if(arg.StartsWith("t")){
            interstitialDostupan = true;
        }else{
            interstitialDostupan = false;
        }
    }

    /// <summary>
    /// Notifies InterstitialController first. A "t" argument records the time: for SPINNER only the
    /// spinner timer changes. Otherwise the main timer is reset and timesCalled returns to 0. An
    /// "f" argument continues the flow: the next-level event fires, or GameSceneReady is scheduled.
    /// </summary>
    public void InterstitialOpened(string s){
        Debug.Log("interstitial_log - UNITY InterstitialOpened primio " + s);
        Debug.Log("inapp InterstitialOpened 1");
        InterstitialController.interstitialController.InterstitialOpened();

        // lastInterstitialLocation must already be set, normally by ShowInterstitial; a null value
        // throws on Equals.
        if (lastInterstitialLocation.Equals ("SPINNER")) {
            if(s.StartsWith("t")){
                lastSpinnerInterstitialTime = DateTime.Now;
            }
            return;
        }
        Debug.Log("inapp InterstitialOpened 2");

        if(s.StartsWith("t")){
            lastInterstitialTime = DateTime.Now;
            timesCalled = 0;
        }
        Debug.Log("inapp InterstitialOpened 3");
        if(lastInterstitialLocation.Equals("NEXT_LEVEL")){
            if(s.StartsWith("f")){
                InterstitialController.interstitialController.onNextLevelInterstitial.Invoke();
            }
        }else{
            if(s.StartsWith("f")){
                Debug.Log("inapp InterstitialOpened 4");
                // Invoke looks up GameSceneReady by name after one second, so renaming that method
                // would stop this call from running it.
                base.Invoke("GameSceneReady", 1f);
            }
        }
    }

    /// <summary>
    /// On no fill, the NEXT_LEVEL flow continues at once and the location is cleared to "". Later
    /// checks then match neither NEXT_LEVEL nor SPINNER; any other location gets GameSceneReady
    /// after one second.
    /// </summary>
    public void InterstitialNoFill(string arg){
        Debug.Log ("interstitial_log - UNITY InterstitialNoFill");
        InterstitialController.interstitialController.InterstitialNoFill ();
        if(lastInterstitialLocation.Equals("NEXT_LEVEL")){
            InterstitialController.interstitialController.onNextLevelInterstitial.Invoke();
            lastInterstitialLocation = "";
        }else{
            base.Invoke ("GameSceneReady", 1f);
        }
    }

    public void ShowNativeAdInUnity(string nativeAdType){
    }


    /// <summary>
    /// Hides the native ad, then resumes the next-level flow if that was the last interstitial
    /// location.
    /// </summary>
    public void CloseNativeAdInUnity(string arg)
    {
        NativeInterstitialAdController.nativeInterstitialAdController.ActiveNativeAd(false);

        if(lastInterstitialLocation.Equals("NEXT_LEVEL")){
            InterstitialController.interstitialController.onNextLevelInterstitial.Invoke();
        }
    }

    public void NativeInterstitialAdClosed(string argument)
    {
    }

    public void NativeInterstitialClicked()
    {

    }

    /// <summary>
    /// True when the main camera has a SpecialOffer component on itself or a child; Camera.main
    /// must exist.
    /// </summary>
    public static bool IsFullScreenOffer(){
        return Camera.main.GetComponentInChildren<SpecialOffer> () != null;
    }

    public void LogSpecialOfferPurchaseDone() {
    }

    public void GetLevelScores(string levelID){
    
    }


    /// <summary>
    /// Converts the received percent into 100 minus it, and uses -1 when the result is over 50.
    /// Example: "80" gives 20. "-5" is replaced by "30", giving 70, which becomes -1. Unparsable
    /// text like "abc" gives a random 20–39, since the upper bound of the integer Range is
    /// excluded.
    /// </summary>
    public void PercentCalculationDone(string percent){

        if(percent.StartsWith("-")) percent = "30";

        try{
            int tmp = 100 - int.Parse(percent);
            if(tmp > 50)
            {
                tmp = -1;
            }
            LevelController.percentText = "" + tmp;
            Debug.Log("PERCENT_TAG = " + tmp);

        }catch(Exception e){
            Debug.LogError("PercentCalculationDone " + e.Message);
            LevelController.percentText = ("" + UnityEngine.Random.Range(20,40));
        }
    }

    public void SetFirstTimeOpenProperty(){
        Debug.Log("user_property zovem SetFirstTimeOpenProperty iz unity-a");
    }

    public void ShowToastMessage(string text){
    }

    public bool WasChartBoostActive(){
        return false;
    }

    /// <summary>
    /// waitRateGame is set before the page opens, so other code can react when the player returns.
    /// </summary>
    public void RateApp(){
        if(Application.internetReachability == NetworkReachability.NotReachable){
            noConnectionScreen.SetActive(true);
            return;
        }

        waitRateGame = true;

        Application.OpenURL("https://www.elvotro.com/");
    }

    public string ReturnAdmobAppID() {
        return "";
    }

    public string ReturnNativeInterstitialID_ULAZ() {
        return "";
    }

    public string ReturnNativeInterstitialID_END_LVL() {
        return "";
    }

    public void SetNativeAdLoaded(bool loaded){
    }

    /// <summary>
    /// Without network, shows noConnectionScreen; otherwise starts payment with a callback that
    /// credits the purchase by id.
    /// </summary>
    public void Buy_Consumable_InApp(string in_app_id) {
        if(Application.internetReachability == NetworkReachability.NotReachable){
            noConnectionScreen.SetActive(true);
            return;
        }
        ValvalioHub.Pay(in_app_id, () => ConsumableInAppBought(in_app_id));
    }

    /// <summary>
    /// Switch cases fall through in groups: the paket1 group gives 3000 coins, the paket2 group
    /// 8500, the paket3 group 20000, and doubleCoins 40000. Each coin pack sets package_bought to
    /// 1, which turns off interstitial pacing and video-ad readiness elsewhere in this class.
    /// </summary>
    public void ConsumableInAppBought(string in_app_id){

        if(in_app_id.Equals("paket_special") || in_app_id.Equals("paket_special_1") || in_app_id.Equals("paket_special_2") || in_app_id.Equals("paket2_special_old")|| in_app_id.Equals("doubleCoins")){
            LogSpecialOfferPurchaseDone();
        }

        // Captured before CoinsPlus, so it holds the balance before the purchase.
        string kolicina = PlayerPrefsX.GetLong("coins").ToString();
        switch (in_app_id) {
            case "paket1":
            case "paket_special":
            case "paket_special_2":

            case "paket1_old":
                PlayerPrefs.SetInt("package_bought",1);
                showSpinnerTimerText = showSpinnerTimerTextBuyers;
                PlayerPrefsController.instance.CoinsPlus(3000);
                // The panel is addressed by child index: child 4, plus children 4–12 of child 3.
                // Coin packs show 4, 6 and 9 and hide 5, 7, 10 and 12, so reordering the hierarchy
                // changes what appears.
                AfterBuy.transform.GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(false);

                AfterBuy.transform.GetChild(3).GetChild(4).GetComponent<Text>().text = "3000";

                break;
            case "paket2":

            case "paket2_old":

            case "paket2_special_old":
                PlayerPrefs.SetInt("package_bought",1);
                showSpinnerTimerText = showSpinnerTimerTextBuyers;
                PlayerPrefsController.instance.CoinsPlus(8500);

                AfterBuy.transform.GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(false);

                AfterBuy.transform.GetChild(3).GetChild(4).GetComponent<Text>().text = "8500";

                break;

            case "paket3":
            case "paket_special_1":

            case "paket3_old":
                PlayerPrefs.SetInt("package_bought",1);
                showSpinnerTimerText = showSpinnerTimerTextBuyers;
                PlayerPrefsController.instance.CoinsPlus(20000);

                AfterBuy.transform.GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(false);

                AfterBuy.transform.GetChild(3).GetChild(4).GetComponent<Text>().text = "20000";

                break;

                
            case "doubleCoins":
                PlayerPrefs.SetInt("package_bought",1);
                showSpinnerTimerText = showSpinnerTimerTextBuyers;
                PlayerPrefsController.instance.CoinsPlus(40000);

                AfterBuy.transform.GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(false);

                AfterBuy.transform.GetChild(3).GetChild(4).GetComponent<Text>().text = "40000";
                break;

            // noAds only switches the panel to its no-ads layout (5, 7 and 10 visible); it credits
            // no coins and does not set package_bought here.
            case "noAds":
                AfterBuy.transform.GetChild(4).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(false);

                break;

            // The restore layout differs from noAds by hiding child 5 and showing child 12.
            case "noAds_restore":
                AfterBuy.transform.GetChild(4).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(4).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(5).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(6).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(7).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(9).gameObject.SetActive(false);
                AfterBuy.transform.GetChild(3).GetChild(10).gameObject.SetActive(true);
                AfterBuy.transform.GetChild(3).GetChild(12).gameObject.SetActive(true);

                break;
        }

        // Activated for every id, including ids that match no case, which leaves the panel in its
        // previous layout.
        AfterBuy.SetActive(true);



        // Nine slots: sessions, lastPlayed + 1, the balance before purchase, time in game, shop
        // opens, the "zemlja" string, and three flags filled in below.
        string[] userprop = {PlayerPrefs.GetInt("broj_sesija").ToString(),
                            (PlayerPrefs.GetInt("lastPlayed") + 1).ToString(),
                            kolicina, PlayerPrefs.GetInt("time_in_game").ToString(),
                            PlayerPrefs.GetInt("shop_opened_times").ToString(),
                            PlayerPrefs.GetString("zemlja"), "", "", ""
        };
        
        // Seconds since install. 43200 is 12 hours, 86400 one day and 604800 seven days. Example:
        // ttk 50000 gives "No", "Yes", "Yes".
        int ttk = (int)((DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds - installTime);
        userprop[6] = ((ttk < 43200) ? "Yes":"No");
        userprop[7] = ((ttk < 86400) ? "Yes":"No");
        userprop[8] = ((ttk < 604800) ? "Yes":"No");
    }

    public void RestorePurchase() {
    }

    /// <summary>
    /// Writes the same price into every label of the array; a null entry would throw, since only
    /// PaketSpecialCena checks for null.
    /// </summary>
    public void Paket1Cena(string cena) {
        foreach(Text t in paket1cenaText)
            t.text = cena;
    }

    public void Paket2Cena(string cena) {
        foreach(Text t in paket2cenaText)
            t.text = cena;
    }
    public void Paket3Cena(string cena) {
        foreach(Text t in paket3cenaText)
            t.text = cena;
    }

    /// <summary>
    /// Expects three '_'-separated parts: price, old price and coin count. "2.99_5.99_3000" gives
    /// c1 "2.99", c2 "5.99", c3 "3000". Fewer than three parts throws IndexOutOfRangeException, and
    /// extra parts are ignored. Null labels are skipped.
    /// </summary>
    public void PaketSpecialCena(string cena) {
        Debug.Log("greske PaketSpecialCena primio " + cena);
        string[] arr = cena.Split('_');
        string c1 = arr[0];
        string c2 = arr[1];
        string c3 = arr[2];
        foreach(Text t in paketSpecialCenaText){
            if(t != null)
                t.text = c1;
        }
        foreach(Text t in paketSpecialStaraCenaText){
            if(t != null)
                t.text = c2;
        }
        foreach(Text t in paketSpecialBrojCoinaText){
            if(t != null)
                t.text = c3;
        }
    }

    /// <summary>
    /// Same three-part format as PaketSpecialCena, but null labels are not skipped.
    /// </summary>
    public void PaketSpecialCena_1(string cena) {
        Debug.Log("greske PaketSpecial_1_Cena primio " + cena);
        string[] arr = cena.Split('_');
        string c1 = arr[0];
        string c2 = arr[1];
        string c3 = arr[2];
        foreach(Text t in paketSpecial_1_CenaText){
            t.text = c1;
        }
        foreach(Text t in paketSpecial_1_StaraCenaText){
            t.text = c2;
        }
        foreach(Text t in paketSpecial_1_BrojCoinaText){
            t.text = c3;
        }
    }

    /// <summary>
    /// Same three-part format, applied to the second special package's labels.
    /// </summary>
    public void PaketSpecialCena_2(string cena) {
        Debug.Log("greske PaketSpecial_2_Cena primio " + cena);
        string[] arr = cena.Split('_');
        string c1 = arr[0];
        string c2 = arr[1];
        string c3 = arr[2];
        foreach(Text t in paketSpecial_2_CenaText){
            t.text = c1;
        }
        foreach(Text t in paketSpecial_2_StaraCenaText){
            t.text = c2;
        }
        foreach(Text t in paketSpecial_2_BrojCoinaText){
            t.text = c3;
        }
    }


    public void PaketNoAdsCena(string cena) {
        foreach(Text t in paketNoAdsCenaText)
            t.text = cena;
    }

    public void Paket1_old_Cena(string cena) {
        foreach(Text t in paket1_old_cenaText)
            t.text = cena;
    }

    public void Paket2_old_Cena(string cena) {
        foreach(Text t in paket2_old_cenaText)
            t.text = cena;
    }
    public void Paket3_old_Cena(string cena) {
        foreach(Text t in paket3_old_cenaText)
            t.text = cena;
    }

    /// <summary>
    /// Same three-part split, applied to the old special package's labels.
    /// </summary>
    public void PaketSpecial_old_Cena(string cena) {
        Debug.Log("greske PaketSpecialCena primio " + cena);
        string[] arr = cena.Split('_');
        string c1 = arr[0];
        string c2 = arr[1];
        string c3 = arr[2];
        foreach(Text t in paketSpecial_old_CenaText){
            t.text = c1;
        }
        foreach(Text t in paketSpecial_old_StaraCenaText){
            t.text = c2;
        }
        foreach(Text t in paketSpecial_old_BrojCoinaText){
            t.text = c3;
        }
    }


    /// <summary>
    /// Starts the coroutine by name; it waits five seconds before counting the saved files.
    /// </summary>
    public void SnimiFajloveSaClauda() {
        StartCoroutine("ProveriPosleUcitavanja");
    }

    IEnumerator ProveriPosleUcitavanja() {
        yield return new WaitForSeconds(5);
        ProveriBrojSnimljenihFajlova();
    }

    public void SnimljeniSuFajloviSaClauda(string arg) {
        ProveriBrojSnimljenihFajlova();
    }

    /// <summary>
    /// Probes playerInfo1.dat, playerInfo2.dat and so on until one is missing. Example: files 1–3
    /// exist, so brojFajlova ends at 4 and 3 is stored. Both fields persist, so a repeat call with
    /// no new files leaves 3, and a file 4 added later raises it to 4.
    /// </summary>
    public void ProveriBrojSnimljenihFajlova() {
        Debug.Log(Application.persistentDataPath);
        while (File.Exists (Application.persistentDataPath + "/playerInfo"+brojFajlova+".dat")) {
            brojFajlova++;
            brojNadjenih++;
        }
        Debug.Log(brojFajlova);
        Debug.Log(brojNadjenih);

        PlayerPrefs.SetInt("brojSacuvanihProgresa", brojNadjenih);
    }

    /// <summary>
    /// Refreshes the save list first, then tells the current save slot that the save succeeded.
    /// </summary>
    public void UspesnoSnimljenoNaClaud(string arg) {
        SaveLoadControll.control.CallBackSnimljenFajlOsvezi ("ss");
        SaveLoadSlot.currentSaveSlot.WaitForSuccessfulSave ();
    }

    public void GreskaUSnimanju(string arg) {
    }

    /// <summary>
    /// CLOUD_ENABLED is static and is switched only by these two native callbacks.
    /// </summary>
    public void NijeDostupanClaud(string arg) {
        CLOUD_ENABLED = false;
    }

    public void DostupanClaud(string arg) {
        CLOUD_ENABLED = true;
    }

    public void OtherGames(string para){

        if(Application.internetReachability == NetworkReachability.NotReachable){
            noConnectionScreen.SetActive(true);
            return;
        }
    }


    /// <summary>
    /// Only "on" and "off" act; any other argument is ignored.
    /// </summary>
    public void MuteSound(string x){
        if(x == "on"){
            SoundsController.soundsController.MuteMaster();
        }else if(x == "off"){
            SoundsController.soundsController.UnmuteMaster();
        }
    }

    public void CallToastMsgNoMoreHints(string x){
        CallActivity("CallToastMsgNoMoreHints", x);
    }

    /// <summary>
    /// Calls the Android activity's method of that name with the given arguments; other platforms
    /// only log.
    /// </summary>
    public static void CallActivity(string method, params object[] args){
        if(Application.platform == RuntimePlatform.Android){
            // Fetches the current activity from UnityPlayer on every call and calls the method by
            // name with the argument array. The name and argument types must match a Java method
            // on the activity.
            new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity").Call(method, args);
        }else{
            Debug.Log("native " + method);
        }
    }


    /// <summary>
    /// "2_levels,80_sec" splits on ',' into "2_levels" and "80_sec"; the part before '_' in each
    /// gives 2 levels and 80 seconds.
    /// </summary>
    public void ProveriAdsIntervalAfterLevel() {
        string str = "2_levels,80_sec";
        string[] params1;

        params1 = str.Split (',');
        InterstitialNaNivoAfterLevel = int.Parse(params1[0].Split('_')[0]);
        InterstitialNaVremeAfterLevel = int.Parse(params1[1].Split('_')[0]);

        Debug.Log("remote_config unity dobio InterstitialNaNivoAfterLevel=" + InterstitialNaNivoAfterLevel + " InterstitialNaVremeAfterLevel=" + InterstitialNaVremeAfterLevel);
    }

    /// <summary>
    /// Same parsing as above, setting the pair used below afterLevel.
    /// </summary>
    public void ProveriAdsIntervalBeforeLevel() {
        string str = "2_levels,80_sec";
        string[] params1;

        params1 = str.Split(',');
        InterstitialNaNivo = int.Parse(params1[0].Split('_')[0]);
        InterstitialNaVreme = int.Parse(params1[1].Split('_')[0]);


        Debug.Log("remote_config unity dobio InterstitialNaNivo=" + InterstitialNaNivo + " InterstitialNaVreme=" + InterstitialNaVreme);

    }

    /// <summary>
    /// Sets the progress level (30) from which the AfterLevel pacing applies.
    /// </summary>
    public void ProveriAdsIntervalLevel() {
        string str = "30";

        afterLevel = int.Parse(str);

        Debug.Log("remote_config unity dobio afterLevel=" + afterLevel);
    }

    /// <summary>
    /// Sets the minimum gap of 80 seconds between spinner interstitials.
    /// </summary>
    public void ProveriAdsIntervalSpinner(){
        string str = "80";

        interstitialZaSpinner = int.Parse(str);

        Debug.Log("remote_config unity dobio interstitialZaSpinner=" + interstitialZaSpinner);
    }


    /// <summary>
    /// The first call stores the key and returns true; later calls find the key and also return
    /// true.
    /// </summary>
    public bool ShowInterstitialFirstEntry() {
        if(PlayerPrefs.HasKey("show_int_first_enter")) return true;

        PlayerPrefs.SetInt("show_int_first_enter", 1);
        
        return "1".Equals ("1");
    }

    /// <summary>
    /// For buyers, the spinner timer text flag copies the buyers' setting, which defaults to true.
    /// </summary>
    public void CheckShowSpinnerText(){
        if(PlayerPrefs.GetInt("package_bought") != 0){
            showSpinnerTimerText = showSpinnerTimerTextBuyers;
            return;
        }
        Debug.Log("showSpinnerTimerText vracam " + showSpinnerTimerText);
    }

    public void CheckShowSpinnerTextBuyers(){
        Debug.Log("showSpinnerTimerTextBuyers vracam " + showSpinnerTimerTextBuyers);
    }

    public void CheckEndLevelReward(){
        Debug.Log("reward vracam " + reward);
    }
    
    public void CheckNoAdsMode(string arg){
        Debug.Log("inapp unity dobio noAdsMode=" + noAdsMode);
    }
    public void ReturnGirlType() {

    }

    public void HighLtvHelpClick(){
    }

    void CheckSpecialOffer(){
        Debug.Log("remote_config CheckSpecialOffer");
        Debug.Log("remote_config unity dobio specialOffer=" + specialOffer);
    }

    public void CheckSpender() {

        Debug.Log("showSpinnerTimerTextBuyers vracam " + showSpinnerTimerTextBuyers);
    }

    public void CheckChristmas() {
        Debug.Log("showSpinnerTimerTextBuyers vracam " + showSpinnerTimerTextBuyers);
    }

    public void CheckRealtimeRequest() {
        Debug.Log("realtime_request vracam " + realtime_request);
    }

    /// <summary>
    /// Returns whatever deviceVolume currently holds; this method does not update it.
    /// </summary>
    public int CheckDeviceVolume() {
        Debug.Log("MyVolume " + deviceVolume);
        return deviceVolume;
    }
    public void CheckRemoteConfigInitialized() {

    }

}
