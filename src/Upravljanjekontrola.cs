using UnityEngine;

/// <summary>
/// Turns on the saved control scheme; the stored index must be inside tipoviKontrola or the lookup
/// throws.
/// </summary>
public class Upravljanjekontrola : MonoBehaviour
{
    public GameObject[] tipoviKontrola;
    // Start is called before the first frame update
    void Start()
    {
        int broj = PlayerPrefs.GetInt("tipKontrola",0);
        tipoviKontrola[broj].SetActive(true);
        
    }

    
}
