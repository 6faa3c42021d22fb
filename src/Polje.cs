using UnityEngine;

public class Polje : MonoBehaviour {

    public int BrojPolja;
    /// <summary>
    /// Static, so one value is shared by every Polje instance, not one per cell.
    /// </summary>
    public static int Stanje; 
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
