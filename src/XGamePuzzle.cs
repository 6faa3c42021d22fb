/*
 * Plays XPazzleAnimation on the background's Animator when this object is clicked.
 */
using UnityEngine;

public class XGamePuzzle : MonoBehaviour {
    public GameObject background;
    private void OnMouseDown()
    {
        background.GetComponent<Animator>().Play("XPazzleAnimation");
    }
}
