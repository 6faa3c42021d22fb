/*
 * Plays the DifferencesPicturesAnimation state on this object's Animator when the object is
 * clicked.
 */
using UnityEngine;

public class FiveDifferencesGameAnimation : MonoBehaviour {

    private void OnMouseDown()
    {
        gameObject.GetComponent<Animator>().Play("DifferencesPicturesAnimation");
    }

}
