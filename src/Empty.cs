/*
 * Exposes turning its own GameObject on or off as two public methods.
 */
using UnityEngine;

public class Empty : MonoBehaviour
{
    public void Active()
    {
        gameObject.SetActive(true);
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
