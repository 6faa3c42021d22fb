/*
 * Takes the string for xmlTag from LanguageControllerNew, optionally replaces its placeholder,
 * changes its case and adds text before or after it, then writes the result to this object's UI
 * Text or, by reflection, to a named public field on another component. If the controller instance
 * exists, OnEnable localizes at once and registers this object as a listener; if not, waitForStart
 * makes Start do that work. OnDisable unregisters. The unprocessed input is kept so that Update
 * and Refresh can run the steps again.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour
{

	/// <summary>
	/// When true, Update runs Localize every frame on the stored raw text, so a value bound from
	/// another component's field stays current.
	/// </summary>
	public bool refreshInUpdate = false;

	public string xmlTag;
	public string finalText;
	/// <summary>
	/// Raw text from the last Localize call, before any replacement, case change or addition.
	/// </summary>
	private string originalText;

	public enum ReplaceWith{ NO_REPLACE, REPLACE_WITH, NEW_LINE, BIND_WITH_STRING}
	public ReplaceWith replaceType = ReplaceWith.NO_REPLACE;
	//for REPLACE_WITH only
	public string replaceText;
	public Component componentForReplace;
	public string replaceVariableName;

	public enum CaseChange{ NO_CHANGE, TO_UPPERCASE, TO_LOWERCASE}
	public CaseChange changeCase = CaseChange.NO_CHANGE;

	public enum BindWith{ LOCALIZE_UI_TEXT, BIND_WITH_STRING}
	public BindWith bindWith = BindWith.LOCALIZE_UI_TEXT;
	public Component componentForLocalize;
	public string localizeVariableName;

	public enum AddText{ NO, TO_BEGINNING, TO_END}
	public AddText addText = AddText.NO;
	public string beginningText;
	public string endText;

	/// <summary>
	/// Set in OnEnable when no controller instance exists yet, so that Start does the first lookup
	/// and registration.
	/// </summary>
	private bool waitForStart = false;

	[Header("Thai")]
	public bool thaiChangePosition = false;
	public bool thaiChangeX = false;
	public float thai_local_y = 0;
	public Vector3 thai_scale;

	[Header("Android")]
	public bool keepDefaultAndroid = false;

	private Vector3 startPos;
	private Vector3 startScale;

	private bool playText;


	void Start(){
		if(waitForStart && xmlTag != null && !xmlTag.Equals("")){
			Localize(LanguageControllerNew.instance.ReturnInnerText(xmlTag));	
			LanguageControllerNew.instance.AddListener(this);
		}
	}

	void Awake(){
		startPos = this.transform.localPosition;
		startScale = this.transform.localScale;
		FixPositionThai ();
	}

	void OnEnable(){
		waitForStart = LanguageControllerNew.instance == null;
		if(!waitForStart && xmlTag != null && !xmlTag.Equals("")){
			Localize(LanguageControllerNew.instance.ReturnInnerText(xmlTag));	
			LanguageControllerNew.instance.AddListener(this);
		}
		FixPositionThai ();
	}

	void OnDisable(){
		LanguageControllerNew.instance.RemoveListener(this);
	}

	public void Localize (string originalText)
	{
		// The parameter hides this field, so the raw text is stored here before the steps below
		// change the parameter.
		this.originalText = originalText;
		if(replaceType != ReplaceWith.NO_REPLACE){
			if(replaceType == ReplaceWith.REPLACE_WITH){
				originalText = LanguageControllerNew.ReplaceConstChars(originalText,replaceText);
			}else if(replaceType == ReplaceWith.NEW_LINE){
				originalText = LanguageControllerNew.ReplaceConstChars(originalText,"\n");
			}else{
				// Reads the public field named replaceVariableName on componentForReplace by
				// reflection and uses its ToString value as the replacement.
				originalText = LanguageControllerNew.ReplaceConstChars(originalText,
					componentForReplace.GetType().GetField (replaceVariableName).GetValue (componentForReplace).ToString());
			}
		}

		if(changeCase != CaseChange.NO_CHANGE){
			if(changeCase == CaseChange.TO_UPPERCASE){
				originalText = originalText.ToUpper();
			}else{
				originalText = originalText.ToLower();
			}
		}

		//addText
		if(addText != AddText.NO){
			// Text is added after the case change, so it keeps its own case; only one side is
			// used, for example endText ':' turns 'Score' into 'Score:'.
			if(addText == AddText.TO_BEGINNING){
				originalText = beginningText + originalText;
			}else{
				originalText += endText;
			}
		}


		if(bindWith == BindWith.LOCALIZE_UI_TEXT){


		    if(GetComponent<Text>() != null)
		        GetComponent<Text>().text = originalText;
			GetComponent<ArabicFixerUIText> ().FixArabicText ();
		}else{
			// Sets the public field named localizeVariableName on componentForLocalize by
			// reflection.
			componentForLocalize.GetType().GetField (localizeVariableName).SetValue (componentForLocalize, originalText);
		}
		finalText = originalText;
	}

	void Update(){
		if(refreshInUpdate){
			Localize(originalText);
		}
	}

	public void Refresh(){
		// Runs only for BIND_WITH_STRING, the one mode whose output can change without new input
		// text.
		if(gameObject.activeInHierarchy && enabled && replaceType == ReplaceWith.BIND_WITH_STRING ){
			Localize(originalText);
		}
	}

	void FixPositionThai ()
	{
		// PlayerPrefs returns an empty string when the key is unset, so any other or missing
		// language leaves the font as it is.
		if (PlayerPrefs.GetString ("language").Equals ("thai")) 
		{
			GetComponent<Text> ().font = FontController.instance.thaiFont;
		}
	}
}
