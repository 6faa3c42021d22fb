/*
 * Every frame, deactivates the assigned object whenever it is active.
 */
using UnityEngine;

public class Kljuc : MonoBehaviour
{
    public GameObject kljuc;
    private void Update()
    {
        // Checks only the object's own flag, not its parents' state.
        if (kljuc.activeSelf)
        {
            kljuc.SetActive(false);
        }
    }
}
