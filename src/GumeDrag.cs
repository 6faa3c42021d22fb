/*
 * Drags this object horizontally between x 1.686198 and 3. Each Drag adds the pointer's world
 * movement since the last Press or Drag, with z dropped. Crossing x 2.45 the first time marks hint
 * step 3 and hides the pointer. In hint mode it also sets blockMove, which stops all later presses
 * and drags.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GumeDrag : MonoBehaviour
{
    Vector3 oldPosition;
    public bool blockMove;
    public GameObject pointer;
    public void Press()
    {
        if (!blockMove)
        {
            Vector3 mousePos = new Vector3(Input.mousePosition.x, 0.1757813F, transform.position.z - Camera.main.transform.position.z);
            oldPosition = Camera.main.ScreenToWorldPoint(mousePos);
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.WOODEN_BOX);
        }
    }
    public void Drag()
    {
        if (!blockMove)
        {
            // This is taken from the position before the move, so an out-of-range move returns x
            // to where it was, limited to the range.
            float xPos = Mathf.Clamp(transform.position.x, 1.686198f, 3f);

            Vector3 mousePos = new Vector3(Input.mousePosition.x, 0.1757813F, transform.position.z - Camera.main.transform.position.z);
            Vector3 objectPos = Camera.main.ScreenToWorldPoint(mousePos);
            Vector3 distance = objectPos - oldPosition;
            distance.z = 0;
            transform.position += distance;
            oldPosition = objectPos;

            // The move is applied first and undone on the x axis only if it leaves the range.
            if (transform.position.x > 3 || transform.position.x < 1.686198f)
            {
                Vector3 pos = transform.position;
                pos.x = xPos;
                transform.position = pos;
            }
            if (transform.position.x > 2.45f && !HintWithAssets.instance.stepsDone[3])
            {
                if (HintWithAssets.instance.playHint)
                {
                    blockMove = true;
                }
                HintWithAssets.instance.SetStepDone(3);
                pointer.SetActive(false);
            }
        }
    }

}
