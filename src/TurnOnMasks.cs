using UnityEngine;

public class TurnOnMasks : MonoBehaviour {
    /// <summary>
    /// Static, so all instances share one counter.
    /// </summary>
    static int turnOffEvery; //uzme sve nakon koliko prethodnih, ovdje maske
    static int trenutni;

	void Start () 
    {
        turnOffEvery = 3; //skida za tri prethodne kad ovdje pokupi
	}
	void Update () 
	{
	}

    public void IskljuciMasku()
    {
        // Every third call from any instance hides the object that makes that call.
        trenutni++;
        if (trenutni == turnOffEvery)
        {
            trenutni = 0;
            this.gameObject.SetActive(false);
        }

    }
}
