/*
 * Applies the UPersian right-to-left fix to a UI Text whenever its content changes, checked on
 * enable and each frame, only if no LocalizedText with a non-empty xmlTag sits on the object and a
 * LanguageControllerNew instance exists.
 */
using ArabicSupport;
using UnityEngine;
using UnityEngine.UI;
using UPersian.Utils;
using System.Collections.Generic;

public class ArabicFixerUIText : MonoBehaviour 
{
	private Text textComponent;
	string textField="";
	private bool fixHere;
	protected char LineEnding = '\n';
	public bool dontFixLines;

	void Awake()
	{
		textComponent = GetComponent<Text>();
		fixHere = (GetComponent<LocalizedText>() == null) || (GetComponent<LocalizedText>().xmlTag == "");
	}

	void OnEnable()
	{
		if(fixHere && LanguageControllerNew.instance!=null)
			FixArabicText();	

	}

	void Update()
	{
		if(fixHere && LanguageControllerNew.instance!=null)
			FixArabicText();
	}

	public void FixArabicText()
	{
		if(textComponent==null)
			textComponent = GetComponent<Text>();
		if(LanguageControllerNew.language.Equals("arabic") || tag.Equals("defaultFont"))
		{
			// Comparing with the last output stops the fix from being reapplied to its own result
			// every frame.
			if(!(textField.Equals(textComponent.text)))
			{
				string FixedString = MyRtlFix(textComponent.text);
                textComponent.text = FixedString;
				textField = FixedString;
			}
		}
	}

	string MyRtlFix(string baseText)
	{
		if(!dontFixLines)
		{
			// Lays the text out at the rect's size first, so the breaks inserted below match where
			// the Text would wrap; e.g. lines starting at 0 and 12 give the substring of
			// characters 0 to 11 plus a line ending.
			textComponent.cachedTextGenerator.Populate(baseText, textComponent.GetGenerationSettings(textComponent.rectTransform.rect.size));
			var lines = textComponent.cachedTextGenerator.lines as List<UILineInfo>;
			if (lines == null) {
				return null;
			}

			string lineString = "";
			for (int i = 0; i < lines.Count; i++)
			{
				if(i<lines.Count-1)
				{
					int startIndex = lines[i].startCharIdx;
					int endIdex = lines[i+1].startCharIdx - lines[i].startCharIdx;
					lineString += baseText.Substring(startIndex,endIdex);
					if(lineString.Length>0 && lineString[lineString.Length-1]!='\n' && lineString[lineString.Length-1]!='\r')
						lineString+=LineEnding;
				}
				else
				{
					//Last line
					lineString+= baseText.Substring(lines[i].startCharIdx);
				}
			}
			return UPersianUtils.RtlFix(lineString);;
		}
		else
		{
			return  UPersianUtils.RtlFix(baseText);
		}
	}
}
