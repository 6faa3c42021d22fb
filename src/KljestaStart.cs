/*
 * Clears Kljesta's static first wire whenever this object starts.
 */
using UnityEngine;

public class KljestaStart : MonoBehaviour
{
    private void Start()
    {
        Kljesta.firstWire = null;
    }
}
