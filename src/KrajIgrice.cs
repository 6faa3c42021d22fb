/*
 * Handles taps on the end-of-game buttons. A press raycasts from the main camera and plays that
 * button's press animation. A release over the same object restarts or quits, and each of these
 * first asks the Komunikacija object for an interstitial ad.
 */
using UnityEngine;

public class KrajIgrice : MonoBehaviour
{
	public AudioSource KlikZvuk;
	private string rez;
	

	public static int BrojSmrti = 1;
	public int KojaIgrica;
	public string reklameParametar;


	void Start ()
	{
	}




	private void PustiReklame()
	{
		if(GameObject.Find ("Komunikacija")!=null){GameObject.Find ("Komunikacija").SendMessage("InterstitialReklame" , reklameParametar);}
	}


	void Update () 
	{

		if(Input.GetMouseButtonDown(0))
		{

			rez = RaycastFunct(Input.mousePosition);
			

			// rez is kept until the release, so a press on empty space, which gives "", makes the
			// release do nothing.
			if(rez != ""){AnimacijaDugmeta(rez,0);}

		}
		else if(Input.GetMouseButtonUp(0))
		{
			if(rez!="")
			{
				string rez2;
				rez2= RaycastFunct(Input.mousePosition);

				if(rez==rez2)
				{
					if(rez2=="RestartDugme")
					{
						PustiReklame();

						KlikZvuk.Play();
						// Restart reloads the currently loaded scene.
						Application.LoadLevel(Application.loadedLevel);	
					}
					else if(rez2=="QuitDugme")
					{
						PustiReklame();

						KlikZvuk.Play();
						loader.SetActive(true);
					}

					
				}
				
				
			}

			AnimacijaDugmeta(rez,1);
		}

		
	}



	string pom="";
	/// <summary>
	/// pom stores the name from the press, so the release clears the flag on that same button
	/// whatever arg it receives.
	/// </summary>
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






	string RaycastFunct(Vector3 tach)
	{
		
		RaycastHit Hit;


		// The ray reaches at most 30 units, and the hit object's name serves as the button's
		// identity; a miss returns "".
		if (Physics.Raycast(Camera.main.ScreenPointToRay(tach + (Vector3.forward * 4.71f)), out Hit, 30))
		{
			
			return Hit.transform.name;
		}
		
		

		return "";
	}










	public GameObject loader;

}
