/*
 * Drives the screen flow of a snake round. Start begins play with the controls and the first theme
 * active. UpaliReviveEkran and UpaliKrajEkran, reached by SendMessage from other scripts, switch
 * to screen 0 or 1 through KontrolaEkranaZmija, and Ozivi resumes play after a revive. The end
 * screen also banks the round's coins and high score in PlayerPrefs.
 */
using UnityEngine;

public class KontrolaProtokaKrozEkraneZmija : MonoBehaviour {

	public GameObject[] teme;

	public GameObject kontroleSve;
	public KontrolaEkranaZmija ekrani;
	public KontrolaDijalogaZmija dijalozi;
	public KontrolaMatriceExpert kontrolaExpert;

	public GameObject Muzika;


	public GameObject ceoHUD;
	public TextMesh brojOsvojenihCoina;
	public TextMesh brojOsvojenihPoena;
	public TextMesh highscorePoena;

	public static bool upaliPocetni = true;
	public static bool prvoUlazenjeUIgru = true;

	#region HUD

	public void UgasiLoader()
		{
		}

	#endregion

	void Start () {
		
		PokreniIgru();
		
	}
	


	public void UpaliReviveEkran() {
		kontroleSve.SetActive (false);
		ekrani.UpaliEkran (0);
	}

	public void UpaliKrajEkran() {
		int scorePoena = KomunikacijaZmija.trenutanSkor;
		int newCoins = KomunikacijaZmija.brojKoina;
		
		brojOsvojenihCoina.text = newCoins.ToString();
		brojOsvojenihPoena.text = scorePoena.ToString();
		
		// The round's coins from KomunikacijaZmija.brojKoina are added to the stored total; with
		// 40 stored and 7 earned, 47 is saved.
		int trenutnoImaUBanci = PlayerPrefs.GetInt ("brojKoina") + newCoins;
		PlayerPrefs.SetInt ("brojKoina", trenutnoImaUBanci);
		int highscore = PlayerPrefs.GetInt ("highscoreZmija", 0);
		if (scorePoena > highscore) {
			highscore = scorePoena;
			PlayerPrefs.SetInt("highscoreZmija", highscore);
		}
		
		// The high score, whether or not it changed, is reported only when an object named
		// Komunikacija exists.
		if (GameObject.Find ("Komunikacija") != null) {
			GameObject.Find ("Komunikacija").SendMessage ("ScoreZaSnakes", highscore);
		}
		
		highscorePoena.text = highscore.ToString();

		ceoHUD.SetActive (false);
		ekrani.UpaliEkran (1);
	}

	public void PokreniIgru(){
		Muzika.SetActive (false);
		ekrani.UgasiSve ();
		kontroleSve.SetActive (true);
		teme[0].SetActive(true);
	}

	public void Ozivi(){
		ekrani.UgasiSve ();
		kontroleSve.SetActive (true);
		ceoHUD.SetActive (true);

		kontrolaExpert.VratiZmiju ();

		GameObject.Find ("ZvuciSveZmija").SendMessage("PustiZvuk" , 3);
	}

	public void UpaliPauzaDijalog() {
		dijalozi.PrikaziDijalog(0);
	}
	

}
