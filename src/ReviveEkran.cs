/*
 * Runs the revive offer. While enabled it hides the HUD and marks a dialog as shown. No sends the
 * flow to the end screen, and Yes asks the Komunikacija object to play a video ad with
 * "minigames". Escape sends SkloniChartboost when KomunikacijaZmija.Chartboost is set and
 * otherwise goes to the end screen.
 */
using UnityEngine;

public class ReviveEkran : MonoBehaviour {
	
	public Camera HudCamera;
	public GameObject ceoHUD;

	private string rez2dKamera = "";

	void OnEnable() {

		ceoHUD.SetActive(false);
		// The flag is set here directly because this screen is opened through KontrolaEkranaZmija
		// rather than PrikaziDijalog, and OnDisable clears it.
		KontrolaDijalogaZmija.DijalogPrikazan = true;
	}
	void OnDisable() {
		KontrolaDijalogaZmija.DijalogPrikazan = false;
	}

	void Update () {
		
		if(Input.GetKeyUp(KeyCode.Escape)) {

			if(KomunikacijaZmija.Chartboost){
				if (GameObject.Find ("KomunikacijaZmija") != null) {
					GameObject.Find ("KomunikacijaZmija").SendMessage ("SkloniChartboost");
				}
			}
			else if (GameObject.Find ("KontrolaProtokaKrozEkraneZmija") != null) {
				GameObject.Find ("KontrolaProtokaKrozEkraneZmija").SendMessage ("UpaliKrajEkran");
			}
		}
		
		if (Input.GetMouseButtonDown (0)) {
			
			rez2dKamera = RaycastFunct2DCamera (Input.mousePosition);
			// Only names containing "Dugme" are animated, so a miss or a hit on another collider
			// shows no press.
			if (rez2dKamera.Contains("Dugme")) {
				AnimateButton(rez2dKamera, true);
			}
		}
		if (Input.GetMouseButtonUp (0)) {
			string rez2dKameraUp = RaycastFunct2DCamera (Input.mousePosition);
			if (rez2dKamera.Contains ("Dugme")) {
				AnimateButton(rez2dKamera, false);
			}
			
			
			// A click counts only when the press and the release raycast the same object, so
			// dragging off a button cancels it.
			if (rez2dKamera == rez2dKameraUp) {
				KlikNa2DObjekat (rez2dKameraUp);
			}
			
			
		}
	}
	
	void KlikNa2DObjekat(string imeObjekta) {
		if (imeObjekta == "NoDugme") {

			if(GameObject.Find ("ZvuciSveZmija") != null) {
				GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk" , 1);
			}
			if(GameObject.Find ("KontrolaProtokaKrozEkraneZmija") != null){
				GameObject.Find ("KontrolaProtokaKrozEkraneZmija").SendMessage("UpaliKrajEkran");
			}
		} else if (imeObjekta == "YesDugme") {

			if(GameObject.Find ("ZvuciSveZmija") != null) {
				GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk" , 1);
			}

			if (GameObject.Find ("Komunikacija") != null) {
				GameObject.Find ("Komunikacija").SendMessage ("PustiVideoReklame", "minigames");
			}
		}
	}
	
	private void AnimateButton(string ime, bool pritisnuto){
		if (ime.Contains ("Dugme") && GameObject.Find (ime).GetComponent<Animator> () != null) {
			GameObject.Find (ime).GetComponent<Animator> ().SetBool ("Kliknuo", pritisnuto);
		}
	}
	
	string RaycastFunct2DCamera(Vector3 tach) {
		
		RaycastHit Hit;
		
		if (Physics.Raycast(HudCamera.ScreenPointToRay(tach + (Vector3.forward * 4.71f)), out Hit, 30)) {
			return  Hit.transform.name;
		}

		return "";
	}
}
