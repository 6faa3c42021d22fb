/*
 * Switches UI fonts and text sizes when the game language changes, for this object's Text children
 * and for the room content under roomObj. LanguageChanged(string, string) swaps fonts on its own
 * cached texts at once and starts ListenRoomChange, which waits until roomObj has a child and then
 * sets the font on every Text in the room. Korean text is enlarged by resizeAmount, and leaving
 * Korean takes that amount off again. currentFont and roomChanged record the last pass, so
 * SetFontForRoom can re-apply the font when a room is rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FontController : MonoBehaviour 
{

	public static FontController instance;
	public Font koreanFont;
	public Font thaiFont;
	public Font defaultFont;
	Font currentFont;
	public Transform roomObj;

	Text[] uiTexts;

	/// <summary>
	/// Size added to Korean texts and taken off again when leaving Korean: a best-fit text with max
	/// size 40 becomes 65 in Korean and 40 again afterwards.
	/// </summary>
	int resizeAmount = 25;

	/// <summary>
	/// Lets the first LanguageChanged call through even when the old and new languages are the
	/// same, so the starting language gets its font.
	/// </summary>
	bool firstTime = true;

	bool roomChanged;

	private void Awake() 
	{
		instance = this;
	}

	void Start () 
	{
	}

	/// <summary>
	/// Inspector-editable layout values for one text field, with one group for the default language
	/// and one for Korean.
	/// </summary>
	[System.Serializable]
	public class SpecialTextField
	{
		public Text textField;
		[Header("\tDefault")]
		public float positionX;
		public float positionY;
		public int fontSize;
		public bool bestFit;
		public int minSize;
		public int maxSize;
		[Header("\tKorean")]
		public float positionX_k;
		public float positionY_k;
		public int fontSize_k;
		public bool bestFit_k;
		public int minSize_k;
		public int maxSize_k;
	}

	public void LanguageChanged(string oldLang, string newLang)
	{
		// Texts are cached once, inactive ones included, so later calls resize the same set.
		if (uiTexts == null || uiTexts.Length == 0) { uiTexts = GetComponentsInChildren<Text>(true); }

		if (oldLang.Equals(newLang) && !firstTime) { return; }

		if (newLang.Equals("korean")) 
		{
			foreach (Text text in uiTexts) 
			{

				// Texts tagged "defaultFont" keep their font and size in every branch.
				if (!text.tag.Equals("defaultFont")) 
				{
					if (text.resizeTextForBestFit) { text.resizeTextMaxSize += resizeAmount; } else { text.fontSize += resizeAmount; }
					text.font = koreanFont;
				}
			}
			currentFont = koreanFont;
			StartCoroutine(ListenRoomChange(koreanFont, 0.3f));
		}
		else if (newLang.Equals("thai"))
		{
			foreach (Text text in uiTexts) 
			{
				if (!text.tag.Equals("defaultFont"))
				{
					text.font = thaiFont;
					// Only leaving Korean takes off the 25 points; switching from default to Thai
					// keeps the sizes.
					if (oldLang.Equals("korean"))
					{
						if (text.resizeTextForBestFit) { text.resizeTextMaxSize -= resizeAmount; } else { text.fontSize -= resizeAmount; }
					}
				}
			}

			currentFont = thaiFont;
			StartCoroutine(ListenRoomChange(thaiFont, 0.3f));
		}
		else if (oldLang.Equals("korean") || oldLang.Equals("thai"))
		{
			foreach (Text text in uiTexts) 
			{
				if (!text.tag.Equals("defaultFont"))
				{
					text.font = defaultFont;
					if (oldLang.Equals("korean"))
					{
						if (text.resizeTextForBestFit) { text.resizeTextMaxSize -= resizeAmount; } else { text.fontSize -= resizeAmount; }
					}
				}
			}
			currentFont = defaultFont;
			StartCoroutine(ListenRoomChange(defaultFont, 0.3f));
			
		}

		firstTime = false;

		ChangeText[] CTs = roomObj.GetComponentsInChildren<ChangeText>(true);

		foreach (ChangeText ct in CTs)
		{
			ct.PromeniText();
		}
	}


	/// <summary>
	/// Polls every 0.1 s of real time, unaffected by timeScale, until the room has a child. After
	/// the extra delay it sets the font on each child's texts, without resizing. An exception on
	/// one child is caught and ignored, and the loop moves to the next child.
	/// </summary>
	IEnumerator ListenRoomChange(Font font, float deley)
	{
		Debug.Log("____ ListenRoomChange start");
		while (roomObj.childCount < 1)
		{
			Debug.Log("____ ListenRoomChange");
			yield return new WaitForSecondsRealtime(0.1f);
		}

		yield return new WaitForSecondsRealtime(deley);

		roomChanged = true;

		Debug.Log("____ ListenRoomChange over");

		for (int i = 0; i < roomObj.childCount; i++)
		{
			try
			{
				LanguageChanged(roomObj.GetChild(i), font);
			}
			catch (System.Exception)
			{
			}
		}
	}

	public void LanguageChanged(Transform transform, Font font)
	{
		Text[] UItxts = transform.GetComponentsInChildren<Text>(true);

		foreach (Text text in UItxts)
		{
			Debug.Log("____ LanguageChanged item=" + text.name, text.gameObject);
			text.font = font;
		}

		Debug.Log("____ LanguageChanged with transform end");
	}

	/// <summary>
	/// Acts only for Korean or Thai and only after an earlier room pass has finished; it re-applies
	/// currentFont after a shorter 0.05 s delay.
	/// </summary>
	public void SetFontForRoom()
	{
		string currLang = PlayerPrefs.GetString("language");

		if (currLang.Equals("korean") || currLang.Equals("thai")) 
		{
			if (roomChanged) { StartCoroutine(ListenRoomChange(currentFont, 0.05f)); }
		}
	}
}
