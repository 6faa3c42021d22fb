/*
 * Bridges the snake game to the native side and holds round state as statics. PozoviEclipse
 * forwards a function name and argument to CommunicationController.CallActivity. The reply to the
 * video-ad check arrives in ProverioReklame, which chooses the revive or end screen. Score, length
 * and coin counters are statics so other scripts can read them after a round.
 */
using UnityEngine;

public class KomunikacijaZmija : MonoBehaviour {

	public static bool Chartboost = false;

	public GameObject onemoguciKlikChartboost;

	public static bool imaVideoReklame = false;

	public static bool moguNotifikacije = true;
	
	public static bool zoveVideoReklameIzShop = false;

	public static bool prviPut = true;

	void Awake() {
	}

	private void PodesiNaPocetku() {
		
	}

	private bool IzUnity;



	private void PozoviEclipse(string imeFunkcije , string parametar)
	{
		CommunicationController.CallActivity(imeFunkcije, parametar);
	}

	public static int trenutanSkor = 0;
	public static int trenutnaDuzina = 0;
	public static int brojKoina = 0;

	public void OnemoguciResume() {
	
	}



	public void Reklame(string lok) {
		

	}

	public void ProveriVideoReklame(){
		PozoviEclipse("ProveraVideoReklama", "aaaa");
	
	}

	
	/// <summary>
	/// Only the exact reply "ima" opens the revive screen, and any other string goes to the end
	/// screen; both are sent through the object named KontrolaProtokaKrozEkraneZmija.
	/// </summary>
	public void ProverioReklame(string pom) {
	
		if (pom == "ima") {

			GameObject.Find ("KontrolaProtokaKrozEkraneZmija").SendMessage ("UpaliReviveEkran");
		} else {
			GameObject.Find ("KontrolaProtokaKrozEkraneZmija").SendMessage ("UpaliKrajEkran");
		}

	}

	public void Vibriraj(){
		Handheld.Vibrate();
	}
	
	public void VibrirajGameOver(){
		Handheld.Vibrate();
	}



	
}
