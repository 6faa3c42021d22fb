/*
 * Drives the help panel's hint and skip buttons from the "hintsLeft" and "skipsLeft" counts in
 * PlayerPrefs. Each time the panel is enabled or a count changes, Load disables the hint button
 * while a hint is playing, shows either the repeat-hint button or the ask-us object, and rewires
 * both buttons. The rewiring switches persistent onClick listeners by index: with a positive count
 * listener 2 runs, at zero listener 1 runs. The label and the count on each button are rewritten
 * to match. The shop methods switch the close button's listeners between index 0 and indices 3 and
 * 4, so closing either returns or takes another path.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpScreen : MonoBehaviour
{

    public GameObject ShopScreen;
    public GameObject specialOfferScreen;
    public GameObject close;

    public static HelpScreen instance;

    public Button useHintBtn;
    public Button useSkipBtn;
	/// <summary>
	/// Localized labels for the buttons, assigned from outside this class; Load picks between them.
	/// </summary>
	public static string useHint;
	public static string useNextHint;
	public static string useSkip;
	public static string getMoreHints;
	public static string getMoreSkips;
	public GameObject repeatHintObj;
	public GameObject askUsObject;
	public Text replayHintText;

	/// <summary>
	/// Sets the shared instance when the object is constructed, so the most recently constructed
	/// HelpScreen is the one reached through instance.
	/// </summary>
	public HelpScreen()
	{
		instance = this;
	}

    private void OnEnable()
    {
		foreach(UnityEngine.Component localTxt in GetComponents<LocalizedText>()) 
		{ 
			((LocalizedText)localTxt).Refresh(); 
		}

        // Any asset bar item still selected is deactivated before the panel shows.
        if (AssetBar.selected != null)
        {
            AssetBar.selected.GetComponent<AssetBarItem>().Deactivate();
        }

        Load();
    }

    public void Load()
    {

        // Load only ever turns interactable off and never back on. Level 136 is exempt from the
        // HintWithAssets check.
        if (HintWithAssets.instance != null && HintWithAssets.instance.playHint && Level.instance.id != 136)
        {
            useHintBtn.interactable = false;
        }
        else if (HintWihtAssetLIST.instance != null && HintWihtAssetLIST.instance.playHint)
        {
            useHintBtn.interactable = false;
        }

		// Once the door is open the repeat-hint button is hidden and the ask-us object is shown.
		// Otherwise the repeat-hint button's clickability follows the hint button.
		if (Level.doorOpened)
		{
			EnableReapeatHint(false);
		}
		else { ReapeatHintInteractive(useHintBtn.interactable); }


		CheckHintsLeft();

        CheckSkipsLeft();
    }

	void CheckHintsLeft()
	{
        // A missing key reads as 0 and takes the "no hints" branch.
        if (PlayerPrefs.GetInt("hintsLeft") > 0)
        {
           
            // With hints left only listener 2 runs; listeners 1 and 3 are off.
            useHintBtn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.Off);
            useHintBtn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            useHintBtn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.Off);

			// Reads "next hint" once the repeat-hint button is showing. The count is written to
			// child 1 of the button's child 7.
			useHintBtn.GetComponentInChildren<Text>(true).text = (!repeatHintObj.activeSelf) ? useHint : useNextHint;			
			useHintBtn.transform.GetChild(7).transform.GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("hintsLeft").ToString();
		}
		else
        {
            // With no hints only listener 1 runs, and the label asks for more hints.
            useHintBtn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            useHintBtn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.Off);
            useHintBtn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.Off);

            useHintBtn.GetComponentInChildren<Text>(true).text = getMoreHints;
			useHintBtn.transform.GetChild(7).transform.GetChild(1).GetComponent<Text>().text = "0";
		}

    }

    void CheckSkipsLeft()
	{
        if (PlayerPrefs.GetInt("skipsLeft") > 0)
        {
            
            // Unlike hints, skips turn on both listeners 2 and 3 when any are left.
            useSkipBtn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.Off);
            useSkipBtn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            useSkipBtn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.RuntimeOnly);

            useSkipBtn.GetComponentInChildren<Text>(true).text = useSkip;
			useSkipBtn.transform.GetChild(7).transform.GetChild(1).GetComponent<Text>().text = PlayerPrefs.GetInt("skipsLeft").ToString();
		}
		else
		{
            useSkipBtn.onClick.SetPersistentListenerState(1, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
            useSkipBtn.onClick.SetPersistentListenerState(2, UnityEngine.Events.UnityEventCallState.Off);
            useSkipBtn.onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.Off);

			useSkipBtn.GetComponentInChildren<Text>(true).text = getMoreSkips;
			useSkipBtn.transform.GetChild(7).transform.GetChild(1).GetComponent<Text>().text = "0";
		}
        
    }


    /// <summary>
    /// Adds i to the stored count and refreshes the buttons at once. A negative i spends: 1 hint
    /// with AddHints(-1) gives 0, and Load switches the button to getMoreHints with listener 1.
    /// </summary>
    public void AddHints(int i)
    {
        int hint = PlayerPrefs.GetInt("hintsLeft");
        PlayerPrefs.SetInt("hintsLeft", hint + i);
        Load();
    }

    public void AddSkips(int i)
    {
        int num = PlayerPrefs.GetInt("skipsLeft");
        PlayerPrefs.SetInt("skipsLeft", num + i);
        Load();
    }

	/// <summary>
	/// Opens the shop in place of this panel. The close button then runs listeners 3 and 4 instead
	/// of 0.
	/// </summary>
	public void ActivateShopFromHere(string location)
	{
		ShopScreen.SetActive(true);
		gameObject.SetActive(false);

		close.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(4, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
	}

	/// <summary>
	/// Same close-button rewiring as ActivateShopFromHere, without switching screens.
	/// </summary>
	public void ActivateShopAfterRewardedScreen()
	{
		close.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.Off);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(4, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
	}

	/// <summary>
	/// Undoes the shop rewiring: close runs listener 0 again and 3 and 4 are off.
	/// </summary>
	public void ReturnShop()
	{
		close.GetComponent<Button>().onClick.SetPersistentListenerState(0, UnityEngine.Events.UnityEventCallState.RuntimeOnly);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(3, UnityEngine.Events.UnityEventCallState.Off);
		close.GetComponent<Button>().onClick.SetPersistentListenerState(4, UnityEngine.Events.UnityEventCallState.Off);
	}

	/// <summary>
	/// The repeat-hint button and the ask-us object are always shown one at a time.
	/// </summary>
	public void EnableReapeatHint(bool b)
	{
		repeatHintObj.SetActive(b);
		askUsObject.SetActive(!b);
	}

	public void ReapeatHintInteractive(bool b)
	{
		repeatHintObj.GetComponent<Button>().interactable = b;

		// Lighter colors mark the enabled state and darker ones the disabled state. They are
		// applied to the image on child 10 and to the text in its first child.
		Color outBlock = (b) ? new Color(231f / 255f, 231f / 255f, 231f / 255f, 1f) : new Color(118f / 255f, 118f / 255f, 118f / 255f, 1f);
		Color inBlock = (b) ? new Color(255f / 255f, 231f / 255f, 194f / 255f, 1f) : new Color(193f / 255f, 189f / 255f, 151f / 255f, 1f);

		repeatHintObj.transform.GetChild(10).GetComponent<Image>().color = outBlock;
		repeatHintObj.transform.GetChild(10).GetChild(0).GetComponent<Text>().color = inBlock;
	}

	public void CallRepeatHint()
	{
		HintWithAssets.instance.RepeatHint();
	}
}
