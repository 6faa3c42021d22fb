/*
 * Keeps one piece in front: PieceToFront lowers the previously chosen object by one sorting step
 * and raises the new one, and does nothing when the same object is passed again. A null argument
 * is skipped by both helpers.
 */
using UnityEngine;

public class PuzzleFrontPiece : MonoBehaviour {

    private GameObject selected;



	public void PieceToFront (GameObject obj) {
        if (obj != this.selected) {
            ToBack(this.selected);
            ToFront(obj);
            this.selected = obj;
        }
	}

    private void ToBack(GameObject obj) {
        if (obj != null) {
            BoxCollider[] colliders = obj.GetComponents<BoxCollider>();

            foreach (BoxCollider bc in colliders) {
                // Trigger colliders keep their size; only solid BoxColliders lose the 0.1 depth
                // that ToFront added.
                if (!bc.isTrigger) bc.size -= new Vector3(0, 0, 0.1f);
            }

            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            sr.sortingOrder = sr.sortingOrder - 1;
        }
    }

    private void ToFront(GameObject obj) {
        if (obj != null) {
            BoxCollider[] colliders = obj.GetComponents<BoxCollider>();

            foreach (BoxCollider bc in colliders) {
                if(!bc.isTrigger) bc.size += new Vector3(0, 0, 0.1f);
            }

            SpriteRenderer sr = obj.GetComponent<SpriteRenderer>();
            sr.sortingOrder = sr.sortingOrder + 1;
        }
    }

	

}
