/*
 * Fills a fixed set of TextMesh labels from a per-language XML file and switches their font for
 * Thai. PromeniJezik reads the language name from PlayerPrefs (key jezik, default Engleski) and
 * loads the matching TextAsset from Resources. It sets each label's text and uniform scale from a
 * chosen child node of the document's first node, then picks a font. BioTaiJezik records whether
 * the labels are currently lowered for the Thai font, so switching to Thai and back shifts them
 * down once and up once.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;

public class xmlSnake : MonoBehaviour
{
	public Font ObicanFont;
	public Material ObicanFontMaterijal;

	public Font taiFont;
	public Material taiMaterijal;

	private TextAsset aset;

	private string[] ImenaLok = new string[] { "Engleski", "Francuski", "Spanski", "Ruski", "Portugalski", "Nemacki", "Arapski", "Holandski", "Turski", "Danski", "Italijanski", "Vijetnamski", "Malezijski", "Indonezanski", "Tajlandski", "Poljski", "Srpski", "Hrvatski", "Kineski", "Norveski" };
	public TextMesh[] Tekstovi;

	/// <summary>
	/// Tekstovi[i] takes the root's child node at brojkeZaTekstove[i]; for example, Tekstovi[0]
	/// reads child 26. Tekstovi needs at least these ten entries.
	/// </summary>
	private int[] brojkeZaTekstove = new int[] { 26, 27, 28, 29, 30, 1, 2, 3, 0, 8 };

	
	private void Update()
	{
		
	}

	private void Start()
	{
		PromeniJezik();
	}
	
	private int brojPom = 0;


	bool BioTaiJezik = false;
	public void PromeniJezik()
	{

		
		string path = PlayerPrefs.GetString("jezik", "Engleski");
		float pomSize = 1.0f;
		Vector3 pomVektor = new Vector3(1.0f, 1.0f, 1.0f);

	
		aset = (TextAsset)Resources.Load("Lokalizacija/MiniIgrice/"+path);
		


		XmlDocument dokument = new XmlDocument();
		dokument.LoadXml(aset.ToString());
		// FirstChild must be the element that holds the text nodes, so the file cannot start with
		// an XML declaration or a comment.
		XmlNode nodes = dokument.FirstChild;
		
		if(path=="Tajlandski")
		{
			// The flag is set after the call so that PromeniFontZaTai still sees whether the
			// labels were already lowered.
			PromeniFontZaTai();
			BioTaiJezik = true;
		}
		else
		{
			VartiObicanFont();

		}

		for(int i=0;i<brojkeZaTekstove.Length;i++)
        {
			Tekstovi[i].text = nodes.ChildNodes[brojkeZaTekstove[i]].InnerText;

			// The first attribute of each node is the uniform scale; a value such as "0.8" gives
			// scale (0.8, 0.8, 0.8). It is parsed with the invariant culture, so a dot is always
			// the decimal separator.
			pomSize = float.Parse(nodes.ChildNodes[brojkeZaTekstove[i]].Attributes[0].Value.ToString(), CultureInfo.InvariantCulture);
			pomVektor.x = pomSize;
			pomVektor.y = pomSize;
			pomVektor.z = pomSize;

			Tekstovi[i].transform.localScale=pomVektor;
        }


		if(path=="Arapski") 
		{
			SrediArapskiObicni();

		}
		// Arabic also falls through to SrediOstalo; only Russian returns before reaching it.
		if(path=="Ruski")
        {
			SrediRuski();
			return;
        }
			SrediOstalo();


	}

	/// <summary>
	/// Lowers each label by 0.4 units; a repeated call while BioTaiJezik is set does not shift it
	/// again.
	/// </summary>
	private void PromeniFontZaTai()
    {
        for(int i=0;i<brojkeZaTekstove.Length;i++)
        {
			Tekstovi[i].font = taiFont;
			Tekstovi[i].gameObject.GetComponent<Renderer>().material = taiMaterijal;
			if(!BioTaiJezik)
				Tekstovi[i].transform.position = new Vector3(Tekstovi[i].transform.position.x, Tekstovi[i].transform.position.y - 0.4f, Tekstovi[i].transform.position.z);
        }
    }

	private void VartiObicanFont()
    {
		for (int i = 0; i < brojkeZaTekstove.Length; i++)
		{
			Tekstovi[i].font = ObicanFont;
			Tekstovi[i].gameObject.GetComponent<Renderer>().material = ObicanFontMaterijal;

			if(BioTaiJezik)
            {
				Tekstovi[i].transform.position = new Vector3(Tekstovi[i].transform.position.x, Tekstovi[i].transform.position.y + 0.4f, Tekstovi[i].transform.position.z);
			}
		}

		if(BioTaiJezik)
        {
			BioTaiJezik = false;
        }
	}

	private void SrediArapskiObicni()
    {

    }

	private void SrediRuski()
    {

    }

	private void SrediOstalo()
    {

    }
}
