using UnityEngine;

public class KeyPadActive : MonoBehaviour {

    public GameObject[] keypadNumbers;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Reveals every keypad number on click; an empty array does nothing.
    /// </summary>
    void OnMouseDown()
    {
        for (int i = 0; i < keypadNumbers.Length; i++)
            keypadNumbers[i].gameObject.SetActive(true);
    }
}
