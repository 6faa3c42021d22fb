/*
 * Exposes the most recently awakened instance statically, and toggles number objects: ResetNumber
 * hides all of them and Finish shows entries 4 and 11.
 */
using UnityEngine;

public class ZiceChecker : MonoBehaviour 
{
	public static ZiceChecker instance;
	public GameObject[] numbers;
	
	void Awake()
	{
		instance = this;
	}

	
	public void ResetNumber()
	{
		foreach(GameObject number in numbers)
		{
			number.SetActive(false);
		}
	}

	public void Finish()
	{

		
		numbers[4].SetActive(true);
		numbers[11].SetActive(true);
		
	
	}

}
