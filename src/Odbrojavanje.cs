/*
 * Deactivates its own game object whenever UgasiSe is called.
 */
using UnityEngine;

public class Odbrojavanje : MonoBehaviour
{

    public void UgasiSe()
    {
        gameObject.SetActive(false);
    }
}
