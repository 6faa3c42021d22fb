/*
 * Switches the BoxColliders under this object on or off, and runs a timed memory-game preview that
 * plays the show animation and then the back animation on eligible tagged cubes while their
 * colliders are off.
 */
using UnityEngine;
using System.Collections;

public class Blocks : MonoBehaviour 
{
	public void EnableButtons()
	{
		BoxCollider[] niz = transform.GetComponentsInChildren<BoxCollider>();
		for(int i =0;i<niz.Length;i++)
			niz[i].enabled = true;
	}

	public void DisableButtons()
	{
		BoxCollider[] niz = transform.GetComponentsInChildren<BoxCollider>();
		for(int i =0;i<niz.Length;i++)
			niz[i].enabled = false;
		
		// GetComponentsInChildren also returns this object's own collider, so the loop turns it
		// off too; turning it back on here leaves only the children unclickable.
		GetComponent<BoxCollider>().enabled = true;
	}

	public void ShowAndHide()
	{
		StartCoroutine(ShowHideDelay());
	}

	IEnumerator ShowHideDelay()
	{
		yield return new WaitForSeconds(0.2f);
		// Only active tagged objects are found; their colliders stay off from 0.2 s until 3.2 s,
		// just after the back animations start.
		GameObject[] niz = GameObject.FindGameObjectsWithTag("MemoryGameCube");
		for(int i = 0;i<niz.Length;i++)
		{
			niz[i].GetComponent<Collider>().enabled = false;
		}
		yield return new WaitForSeconds(1f);
		for (int i = 0; i < niz.Length; i++)
		{
			if(niz[i].GetComponent<MemoryGameCube1>().locked == "")
				niz[i].GetComponent<Animator>().Play("MemoryGameCube");
			
		}
		yield return new WaitForSeconds(2f);
		for (int i = 0; i < niz.Length; i++)
		{
			if(niz[i].GetComponent<MemoryGameCube1>().locked == "")
				niz[i].GetComponent<Animator>().Play("MemoryGameCubeBack");
			
		}
		for(int i = 0;i<niz.Length;i++)
		{
			niz[i].GetComponent<Collider>().enabled = true;
		}
	}
}
