/*
 * Runs the pause dialog. While enabled it hides the HUD and the looping music, and on disable it
 * restores them and sends UgasioSeDijalog to its parent so KontrolaDijalogaZmija rescans open
 * dialogs. Escape or a resume button calls NastaviIzPauze and disables this object. Taps are
 * raycast through HudCamera and act only when the press and the release hit the same object.
 */
using UnityEngine;

public class PauzaEkran : MonoBehaviour 
{
	string rez2dKamera;
	public Camera HudCamera;
	
	

	public KontrolaMatriceExpert kontrolaExpert;
	

	public GameObject ceoHUD;
	public GameObject loader;
	public GameObject loopMuzika;


	void OnEnable()
	{
		ceoHUD.SetActive(false);
		if(loopMuzika!=null){loopMuzika.SetActive(false);}
	}
	void OnDisable()
	{
		ceoHUD.SetActive(true);
		if(loopMuzika!=null){loopMuzika.SetActive(true);}

		// Without a parent, no object is told that the dialog closed.
		if(transform.parent != null){transform.parent.SendMessage("UgasioSeDijalog");}
	}

	void Update () 
	{

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			kontrolaExpert.NastaviIzPauze();
			gameObject.SetActive(false);
		}




		if(Input.GetMouseButtonDown(0))
		{

			rez2dKamera= RaycastFunct2DCamera(Input.mousePosition);

			AnimacijaDugmeta(rez2dKamera,0);
		}
		else if(Input.GetMouseButtonUp(0))
		{
			string rez2dKameraUp= RaycastFunct2DCamera(Input.mousePosition);
			  
			AnimacijaDugmeta(rez2dKamera,1);



			// Dragging off a button cancels the click; a miss on both press and release gives two
			// matching empty strings, which KlikNa2DObjekat ignores.
			if(rez2dKamera==rez2dKameraUp)
			{
				KlikNa2DObjekat(rez2dKameraUp);
			}
			
			
		}


	}



	string pom="";
	void AnimacijaDugmeta(string arg , int on)
	{
		if(on==0)
		{
			pom=arg;

			if( GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>()!=null )
			{
				GameObject.Find(pom).GetComponent<Animator>().SetBool( "dugmePritisnuto",true );
			}
		}
		else
		{
			if( GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>()!=null )
			{
				GameObject.Find(pom).GetComponent<Animator>().SetBool( "dugmePritisnuto",false );
			}
		}
		
	}




	
	
	void KlikNa2DObjekat(string imeObjekta)
	{
		if(imeObjekta=="ResumeDugme1" || imeObjekta=="Resume2Dugme")
		{
			GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk" , 1);

			kontrolaExpert.NastaviIzPauze();
			gameObject.SetActive(false);	
		}	
		else if(imeObjekta=="QuitDugme")
		{			
			GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk" , 1);
			// Time scale is reset to 1 before the loader is shown, so the loader runs at normal
			// speed whatever scale was in effect.
			Time.timeScale=1;
			loader.SetActive(true);		
		}
		else if(imeObjekta=="RestartDugme")
		{
			GameObject.Find("ZvuciSveZmija").SendMessage("PustiZvuk" , 1);


			// Static fields keep their values across a scene load, so the reloaded scene sees
			// upaliPocetni as false.
			KontrolaProtokaKrozEkraneZmija.upaliPocetni = false;

			Application.LoadLevel(Application.loadedLevel);			
		}

	}
	
	string RaycastFunct2DCamera(Vector3 tach)
	{
		
		RaycastHit Hit;

		if (Physics.Raycast(HudCamera.ScreenPointToRay(tach + (Vector3.forward * 4.71f)), out Hit, 30))
		{
			
			return  Hit.transform.name;
		}
		
		
		return "";
	}

	private void AnimateButton(string ime, bool pritisnuto){
		if (ime != null && ime != "" && ime.Contains ("Dugme") &&
		    GameObject.Find (ime).GetComponent<Animator> () != null) {
			GameObject.Find (ime).GetComponent<Animator> ().SetBool ("Kliknuo", pritisnuto);
		}
	}

}
