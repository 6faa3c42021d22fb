/*
 * Tracks which dialog child is shown, and the static DijalogPrikazan tells other scripts whether
 * any dialog is up. PrikaziDijalog switches to one entry of dijaloziSvi, and UgasioSeDijalog, sent
 * by a closing dialog, rescans the children.
 */
using UnityEngine;

public class KontrolaDijalogaZmija : MonoBehaviour {

	private bool prikazujBlur; // za blur effect
	private int prethodnoUpaljeniDijalog = -1;
	public GameObject[] dijaloziSvi;

	public static bool DijalogPrikazan;
	
	void Awake() {
		DijalogPrikazan = false;
		// systemMemorySize is reported in megabytes, so blur is enabled only on devices with more
		// than 800 MB.
		if (SystemInfo.systemMemorySize > 800) {
			prikazujBlur = true;
		}
	}

	public void UpaliEkran(int ekran) {
		
	}

	public void PrikaziDijalog(int dijalog) {
		if (prethodnoUpaljeniDijalog != -1) {
			dijaloziSvi[prethodnoUpaljeniDijalog].SetActive(false);
		}

		dijaloziSvi [dijalog].SetActive (true);
		prethodnoUpaljeniDijalog = dijalog;
		DijalogPrikazan = true;
	}

	public void UgasioSeDijalog() {
		ProveriDijaloge();
	}

	private void ProveriDijaloge() {
		prethodnoUpaljeniDijalog = -1;
		DijalogPrikazan = false;

		// The rescan keeps the last active child's index, which is later used to index
		// dijaloziSvi; with children 0 and 2 active the result is 2.
		for (int i=0; i<transform.childCount; i++) {
			
			if(transform.GetChild(i).gameObject.activeInHierarchy){
				DijalogPrikazan = true;
				prethodnoUpaljeniDijalog = i;
			}
		}
	}
}
