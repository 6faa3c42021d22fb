using UnityEngine;

/// <summary>
/// Holds audio sources to be played by index.
/// </summary>
public class ZvuciSveZmija : MonoBehaviour
{
    public AudioSource[] zvuciSvi;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    public void PustiZvuk(int zvuk)
    {
        zvuciSvi[zvuk].Play();
    }

}
