/*
 * Keeps the player's saved progress, per-level scores, coin balance, hints, skips and first-run
 * flags in PlayerPrefs, and shows them on the start screen. Awake publishes the static instance.
 * Start grants the first-run bonus, sorts the install into one of three version groups and fixes
 * the level list. StartScreenLoad waits 0.02 s, then starts a coroutine. That coroutine waits
 * until RasporedNivoa reports its list loaded, then restores progress, the last played level and
 * the points array before filling the labels. The shop methods take coins first and then grant
 * hints or skips through the HelpScreen reference.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class PlayerPrefsController : MonoBehaviour {
    /// <summary>
    /// Prefix for the debug lines written by SetPositionPlayBtn.
    /// </summary>
    public static string txt;
    /// <summary>
    /// These three static flags start false and Start sets exactly one of them, so they keep their
    /// value across scene loads.
    /// </summary>
    public static bool lastVersion = false;
    public static string lastVersion_key = "Version_2_11";
    public static bool startedInVersion_1_3 = false;
    public static bool startedInVersion_1_0 = false;

    /// <summary>
    /// Set in Awake, so the last instance to wake is the one other classes reach.
    /// </summary>
    public static PlayerPrefsController instance;

    public Text numOfPointsField;
    public Text currentLevel;

    public Transform playButtonMainText;

    public Text coins;
    public GameObject AdMob;
    public SpinTheWheel stw;
    public HelpScreen hs;

    public GameObject helpScreen;
    public GameObject getSkipScreen;
    public GameObject getHintScreen;
    public GameObject shopScreen;
    public GameObject regularShop;

    public Text coins2;

    /// <summary>
    /// One score per level, indexed by position in RasporedNivoa; -1 marks a level with no saved
    /// score.
    /// </summary>
    public int[] pointsArray;
    /// <summary>
    /// Index of the furthest unlocked level, saved under "progress".
    /// </summary>
    public int levelDone;
    public int lastPlayed;
    /// <summary>
    /// One-based level number for display, so index 4 shows as 5.
    /// </summary>
    public int lastPlayedText;

    private int wantsToWatchAds;
    /// <summary>
    /// Stays false only until the first run of the load coroutine on this instance.
    /// </summary>
    private bool notFirstLoad;

    public int FirstStart;

    public GameObject PointerSpin;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start () {
        Debug.Log("user_property PlayerPrefsController Start");
        // GetInt returns 0 for a missing key, so a fresh install enters the first-run branch.
        FirstStart = PlayerPrefs.GetInt("start");
        if(FirstStart == 0)
        {
            Debug.Log("user_property FirstStart");
            // The version key is written before the HasKey check below, so a fresh install falls
            // into the lastVersion group.
            PlayerPrefs.SetString(PlayerPrefsController.lastVersion_key, "aaa");
            // CoinsPlus also writes to the coins label, so that field must already be assigned
            // when Start runs.
            CoinsPlus(500);
            AddHints(1);
            AddSkips(1);
            FirstStart = 1;
            // Saving the flag makes the starting grant of 500 coins, one hint and one skip happen
            // once per install.
            PlayerPrefs.SetInt("start", FirstStart);
            Debug.Log("user_property komunikacija startovala " + (CommunicationController.communicationController != null));
            // This throws if the communication controller does not exist yet; the log line above
            // records whether it does.
            CommunicationController.communicationController.SetFirstTimeOpenProperty();
        }
        if (PlayerPrefs.HasKey(PlayerPrefsController.lastVersion_key))
        {
            PlayerPrefsController.lastVersion = true;
        } else if (PlayerPrefs.HasKey("novi_korisnik"))
        {
            PlayerPrefsController.startedInVersion_1_3 = true;
        } else
        {
            PlayerPrefsController.startedInVersion_1_0 = true;
        }

        // The literal matches the current value of lastVersion_key, so the old in-app items show
        // only for installs that lack that key.
        CoinHelper.showOldInapps = !PlayerPrefs.HasKey("Version_2_11");
        Debug.Log("CoinHelper.showOldInapps=" + CoinHelper.showOldInapps.ToString());
        RasporedNivoa.instance.FixLevels();

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        CommunicationController.communicationController.SetPricesAgain();
    }

    public void CheckIfFirstTimeSpinner()
    {
        // The first call sees 0, shows the pointer and saves 1; later calls hide it. Any other
        // stored value changes nothing.
        int i = PlayerPrefs.GetInt("spin");
        if(i==1)
        {
            PointerSpin.SetActive(false);
        }else
        if(i==0)
        {
            PointerSpin.SetActive(true);
            PlayerPrefs.SetInt("spin", 1);
        }
    }

    public void AddHints(int i)
    {
        Debug.Log("AddHints");
        // Read, add, write back; a negative argument subtracts with no lower limit.
        int hintsNum = PlayerPrefs.GetInt("hintsLeft");
        hintsNum = hintsNum + i;
        PlayerPrefs.SetInt("hintsLeft", hintsNum);
    }

    public void AddSkips(int i)
    {
        int skipsNum = PlayerPrefs.GetInt("skipsLeft");
        Debug.Log("AddSkips");
        skipsNum = skipsNum + i;
        PlayerPrefs.SetInt("skipsLeft", skipsNum);

    }

    void OnApplicationFocus(bool focus)
    {
        
    }

    public void StartScreenLoadDelay()
    {
        Debug.Log("><><><><><><><> StartScreenLoadDelay");
        // The camera is set before the coroutine, so the field of view is right even while the
        // level list is still loading.
        SetCameraFieldOfView();
        StartCoroutine(StartScreenLoadCorutine());
    }

    IEnumerator StartScreenLoadCorutine()
    {
        Debug.Log("><><><><><><><> StartScreenLoadCorutine");
        // Checks once per frame until the level list is loaded, because every step below indexes
        // into it.
        while(!RasporedNivoa.instance.rasporedUcitan)
        {
            yield return null;
        }

        // Stanje igre
        levelDone = PlayerPrefs.GetInt("progress");
        Debug.Log("StartScreenLoadDelay progress=" + levelDone);

        if (!notFirstLoad)
        {
            // On the first load the game resumes at the frontier level unless the frontier is the
            // last level. Then the saved lastPlayed is used. With 100 levels and levelDone 40,
            // lastPlayed is 40. With levelDone 99, it comes from the saved key.
            lastPlayed = (levelDone < RasporedNivoa.instance.ukupnoNivoa - 1)? levelDone: PlayerPrefs.GetInt("lastPlayed");
            notFirstLoad = true;
        }
        else
            lastPlayed = PlayerPrefs.GetInt("lastPlayed");

        lastPlayedText = lastPlayed + 1;

        Debug.Log("lastPlayed="+lastPlayed);
        // Turns the position index into a level ID for LevelController.currentLevelID.
        int levelNum = RasporedNivoa.instance.UzmiIDPoIndexu(lastPlayed);

        // Needs a LevelController on the same GameObject.
        GetComponent<LevelController>().ToLevel(lastPlayed);


        SetPositionPlayBtn();

        LevelController.currentLevelID = levelNum;

        // Rezultat hypermarketa
        if (PlayerPrefsX.GetIntArray("points").Length == 0)
        {
            PlayerPrefsX.SetBool("music", true);
            int[] tempPoints = new int[RasporedNivoa.instance.ukupnoNivoa];
            for (int i = 0; i < tempPoints.Length; i++)
                tempPoints[i] = -1;
            PlayerPrefsX.SetIntArray("points", tempPoints);
        }
        pointsArray = PlayerPrefsX.GetIntArray("points");
        // If the level count has changed, old scores are kept by index and padded with -1. With 80
        // saved scores and 100 levels, indices 80 to 99 become -1. If the count shrinks, extra
        // scores are dropped.
        if(pointsArray.Length != RasporedNivoa.instance.ukupnoNivoa)
        {
            Debug.Log("Pravim nov points array");
            int[] noviPoints = new int[RasporedNivoa.instance.ukupnoNivoa];
            for(int i= 0; i< RasporedNivoa.instance.ukupnoNivoa; i++)
            {
                if (i < pointsArray.Length)
                    noviPoints[i] = pointsArray[i];
                else
                    noviPoints[i] = -1;
            }
            pointsArray = noviPoints;
            PlayerPrefsX.SetIntArray("points", pointsArray);
        }
        numOfPointsField.text = SumOfPoints().ToString();

        LoadCoins(coins);
    }

    public void SetPositionPlayBtn()
    {
        // With no level completed, the level label is hidden and the play text is enlarged and
        // lowered.
        if (levelDone == 0)
        {
            Debug.Log(txt + "<<<<<< levelDone == 0");
            currentLevel.gameObject.SetActive(false);
            playButtonMainText.localScale = new Vector3(0.8f, 0.8f, 1);
            playButtonMainText.localPosition = new Vector3(-33f, -115, 0);
        }
        else
        {
            Debug.Log(txt + "<<<<<< levelDone != 0");
            currentLevel.gameObject.SetActive(true);
            currentLevel.GetComponent<LocalizedText>().Refresh();
            playButtonMainText.localScale = new Vector3(0.74f, 0.74f, 1);
            playButtonMainText.localPosition = new Vector3(-32f, -93f, 0);
            currentLevel.gameObject.transform.localPosition = new Vector3(-34.3802f, -221, 0f);
        }
        // This scale applies in both branches.
        currentLevel.gameObject.transform.localScale = new Vector3(0.82f, 0.82f, 1);
    }

    public void StartScreenLoad()
    {
        Debug.Log("><><><><><><><> StartScreenLoad");
        // Invoke finds the method by its name as a string, so renaming StartScreenLoadDelay breaks
        // this call silently.
        Invoke("StartScreenLoadDelay", 0.02f);
    }

    public void ResetScore()
    {
        // Fills the saved scores with zeros rather than -1. SumOfPoints ignores both, and the
        // pointsArray field keeps its old values until the next load.
        PlayerPrefsX.SetIntArray("points", new int[RasporedNivoa.instance.ukupnoNivoa]);
    }

    public void ResetProgress()
    {
        // Only the saved value changes; the levelDone field keeps its value until the next load.
        PlayerPrefs.SetInt("progress", 0);
    }

    // Obračunava poene i čuva stanje igre nakon završetka levela
    public void UpdatePointsAndProgress(int index, float value, int coinsWon)
    {
        // Mathf.Round sends halves to the even integer, so 12.5 gives 12 and 13.5 gives 14.
        int points = (int)Mathf.Round(value);
        CoinsPlus(coinsWon);

        // The incoming index is converted through UzmiIndexPoID before it selects a slot in
        // pointsArray.
        int currentLevelID = RasporedNivoa.instance.UzmiIndexPoID(index);
        pointsArray[currentLevelID] = points;
        PlayerPrefsX.SetIntArray("points", pointsArray);
        numOfPointsField.text = SumOfPoints().ToString();

        Debug.Log("<><><>LEVEL UpdatePointsAndProgress currentLevelID=" + levelDone);
        // Progress moves only when the finished level is at or past the frontier. With levelDone
        // 5, finishing 5 gives 6, and finishing 3 changes nothing. Once levelDone reaches the last
        // index it stays there.
        if (currentLevelID >= levelDone)
        {
            levelDone = (levelDone >= RasporedNivoa.instance.ukupnoNivoa - 1)? levelDone: currentLevelID + 1;
            Debug.Log("<><><>LEVEL UpdatePointsAndProgress usnimava se progress - levelDone=" + levelDone);
            PlayerPrefs.SetInt("progress", levelDone);
        }

        // The reported total comes after this level's new score is stored, so it includes that
        // score.
        GameCenterManager.ReportScore(SumOfPoints());

        // Unlike the load path, the display number here follows levelDone, not lastPlayed.
        lastPlayedText = levelDone + 1;
        currentLevel.GetComponent<LocalizedText>().Refresh();
    }

    public void LoadCoins(Text field)
    {
        long numOfCoins = PlayerPrefsX.GetLong("coins");
        field.text = numOfCoins.ToString();
    }

    public void CoinsPlus(int numOfCoins)
    {
        // Negative amounts subtract, so this can also take coins away.
        long temp = PlayerPrefsX.GetLong("coins");
        temp += numOfCoins;
        coins.text = temp.ToString();
        PlayerPrefsX.SetLong("coins", temp);
    }

    public int SumOfPoints()
    {
        int sumOfincome = 0;

        // Sabiranje rezultata svih nivoa
        foreach (int i in pointsArray)
        {
            // Only positive scores are added, which skips the -1 markers and any zeros left by
            // ResetScore.
            if (i > 0)
                sumOfincome += i;
        }

        return sumOfincome;
    }

    // Policiranje priloga za telefone sa proporcijama drugačijim od 16:9
    void SetCameraFieldOfView()
    {
        // Height over width, so a portrait 1080x1920 screen gives about 1.778.
        float ratio = (float)Screen.height / Screen.width;

        // Straight-line fit: 1.778 gives about 142.06 degrees, and a 2:1 screen (ratio 2) gives
        // about 158.94.
        float res = 75.960175f*ratio + 7.0198717f; // Kordinate za telefone sa pogrešnim rezolucijama

        // Needs a Camera on the same GameObject.
        gameObject.GetComponent<Camera>().fieldOfView = res;
    }

    public void GoToUrl(string s)
    {
        Application.OpenURL(s);
    }

    public void SetLevel()
    {
        // With no level completed the label stays hidden, so it is refreshed only when levelDone
        // is not 0.
        if (levelDone != 0)
            currentLevel.GetComponent<LocalizedText>().Refresh();
    }






    /// <summary>
    /// Costs 200 coins for one hint through the HelpScreen reference, refreshes only coins2 and
    /// returns to the help screen. Without enough coins the shop opens instead.
    /// </summary>
    public void BuySingleHint()
    {
        if (PlayerPrefsX.GetLong("coins") >= 200)
        {
            long t = PlayerPrefsX.GetLong("coins");
            PlayerPrefsX.SetLong("coins", t - 200);
            hs.AddHints(1);
            LoadCoins(coins2);
            helpScreen.SetActive(true);
            getHintScreen.SetActive(false);
        }
        else
        {
            getHintScreen.SetActive(false);
            shopScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Same flow as BuySingleHint, at 500 coins for one skip.
    /// </summary>
    public void BuySingleSkip()
    {
        if (PlayerPrefsX.GetLong("coins") >= 500)
        {
            long t = PlayerPrefsX.GetLong("coins");
            PlayerPrefsX.SetLong("coins", t - 500);
            hs.AddSkips(1);
            LoadCoins(coins2);
            helpScreen.SetActive(true);
            getSkipScreen.SetActive(false);
        }
        else
        {
            getSkipScreen.SetActive(false);
            shopScreen.SetActive(true);
        }
    }

    /// <summary>
    /// Starts the special offer timer and sets the same child pattern on one of two shops. The
    /// in-level shop is chosen when LevelUI is active, the regular shop otherwise. Each panel needs
    /// at least 16 children, or GetChild throws.
    /// </summary>
    private void NotEnoughCoins()
    {
        SpecialOfferTimer.instance.StartCounting();
        if (LevelController.instance.LevelUI.activeSelf)
        {
            shopScreen.transform.GetChild(0).gameObject.SetActive(false);
            shopScreen.transform.GetChild(1).gameObject.SetActive(true);
            shopScreen.transform.GetChild(2).gameObject.SetActive(true);
            shopScreen.transform.GetChild(9).gameObject.SetActive(true);
            shopScreen.transform.GetChild(10).gameObject.SetActive(false);
            shopScreen.transform.GetChild(11).gameObject.SetActive(false);
            shopScreen.transform.GetChild(12).gameObject.SetActive(true);
            shopScreen.transform.GetChild(13).gameObject.SetActive(false);
            shopScreen.transform.GetChild(14).gameObject.SetActive(false);
            shopScreen.transform.GetChild(15).gameObject.SetActive(true);
        }
        else
        {
            regularShop.transform.GetChild(0).gameObject.SetActive(false);
            regularShop.transform.GetChild(1).gameObject.SetActive(true);
            regularShop.transform.GetChild(2).gameObject.SetActive(true);
            regularShop.transform.GetChild(9).gameObject.SetActive(true);
            regularShop.transform.GetChild(10).gameObject.SetActive(false);
            regularShop.transform.GetChild(11).gameObject.SetActive(false);
            regularShop.transform.GetChild(12).gameObject.SetActive(true);
            regularShop.transform.GetChild(13).gameObject.SetActive(false);
            regularShop.transform.GetChild(14).gameObject.SetActive(false);
            regularShop.transform.GetChild(15).gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// IDs 0 to 8 each check the balance, deduct, record the spend, grant through hs and refresh
    /// both coin labels. Any other ID does nothing. For example, ID 1 needs 1350 coins and grants 3
    /// skips. Without enough coins it calls NotEnoughCoins.
    /// </summary>
    public void BuyFromShop(int ID)
    {
        switch (ID)
        {
            case 0://skip5-t500c
                if (PlayerPrefsX.GetLong("coins") >= 500)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 500);
                    CalculateSpendCoin(500);
                    hs.AddSkips(1);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 1://skip15-t1350c
                if (PlayerPrefsX.GetLong("coins") >= 1350)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 1350);
                    CalculateSpendCoin(1350);
                    hs.AddSkips(3);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 2://skip25-t2000c
                if (PlayerPrefsX.GetLong("coins") >= 2000)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 2000);
                    CalculateSpendCoin(2000);
                    hs.AddSkips(5);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 3://skip50-t3500c
                if (PlayerPrefsX.GetLong("coins") >= 3500)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 3500);
                    CalculateSpendCoin(3500);
                    hs.AddSkips(10);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 4://skip125-t7500c
                if (PlayerPrefsX.GetLong("coins") >= 7500)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 7500);
                    CalculateSpendCoin(7500);
                    hs.AddSkips(25);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 5://hint5-t200c
                if (PlayerPrefsX.GetLong("coins") >= 200)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 200);
                    CalculateSpendCoin(200);
                    hs.AddHints(1);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 6://hint25-t900c
                if (PlayerPrefsX.GetLong("coins") >= 900)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 900);
                    CalculateSpendCoin(900);
                    hs.AddHints(5);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 7://hint75-t3000c
                if (PlayerPrefsX.GetLong("coins") >= 3000)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 3000);
                    CalculateSpendCoin(3000);
                    hs.AddHints(25);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;

            case 8://newhint55-t1600c
                if (PlayerPrefsX.GetLong("coins") >= 1600)
                {
                    long t = PlayerPrefsX.GetLong("coins");
                    PlayerPrefsX.SetLong("coins", t - 1600);
                    CalculateSpendCoin(1600);
                    hs.AddHints(10);
                    LoadCoins(coins2);
                    LoadCoins(coins);
                }
                else
                {
                    NotEnoughCoins();
                }
                break;
        }
    }

    /// <summary>
    /// Adds to a running spend total and stores at most one milestone per call, the highest newly
    /// reached of 200, 750, 2000 and 3000. Starting from zero, spending 2000 sets the log to 2000
    /// and skips 200 and 750. Two more spends of 500 bring the total to 3000.
    /// </summary>
    private void CalculateSpendCoin(int coinsSpended)
    {
        int counter = PlayerPrefs.GetInt("coin_spend");
        int log = PlayerPrefs.GetInt("coin_spend_log");

        // After the 3000 milestone the total stops growing, because every later call returns here.
        if (log == 3000)
            return;

        counter += coinsSpended;
        PlayerPrefs.SetInt("coin_spend", counter);

        if (counter >= 3000)
        {
            PlayerPrefs.SetInt("coin_spend_log", 3000);
        }
        else if (counter >= 2000 && log < 2000)
        {
            PlayerPrefs.SetInt("coin_spend_log", 2000);
        }
        else if (counter >= 750 && log < 750)
        {
            PlayerPrefs.SetInt("coin_spend_log", 750);
        }
        else if (counter >= 200 && log < 200)
        {
            PlayerPrefs.SetInt("coin_spend_log", 200);
        }
    }
}
