/*
 * Stands for one slot of the domino board: which piece lies on it, the pip count it shows, and
 * whether it agrees with its linked slots. DominaPiece writes domina and currentNumber and calls
 * CheckDone, and DomineController reads done. The Set methods move the hint pointer and switch
 * colliders and click events for hint steps.
 */
using UnityEngine;

public class DominaPlaceHolder : MonoBehaviour
{
    /// <summary>
    /// -1 after a reset means empty; the starting 0 matches no pip count, since counts start at 1.
    /// </summary>
    public int currentNumber = 0;

    public GameObject domina;
    public GameObject[] connectedDots;

    public bool done;

    Vector3 newPos;

    public GameObject pointer;

    public void CheckDone()
    {
        // Needed matches are all linked slots but one. With three links, two must show the same
        // number from other pieces; with one link or none, the slot counts as done at once.
        int temp = connectedDots.Length - 1;
        int tempNum = 0;


        for (int i = 0; i < connectedDots.Length; i++)
        {
            // A linked slot held by the same piece is not counted, nor is one that shows another
            // number.
            if (connectedDots[i].GetComponent<DominaPlaceHolder>().domina != domina && connectedDots[i].GetComponent<DominaPlaceHolder>().currentNumber == currentNumber)
            {
                tempNum++;
            }
        }

        pointer.SetActive(false);

        done = tempNum >= temp ? true : false;
    }

    public void ResetDominu()
    {
        currentNumber = -1;
        domina = null;
        done = false;
    }

    public void SetStartPosition(GameObject obj)
    {
        pointer.GetComponent<PointerAnim>().SetStartTransform(obj.transform);
        obj.transform.GetChild(3).GetComponent<BoxCollider>().enabled = true;
        obj.transform.GetChild(4).GetComponent<BoxCollider>().enabled = true;
        obj.GetComponent<ObjectClickEvents>().DeactivateListenerOnClick(0);
        obj.GetComponent<ObjectClickEvents>().EnableDrag();
    }

    public void SetDestination(GameObject obj)
    {
        GameObject firstObj = obj;
        // The pointer target is the midpoint between obj and its second linked slot, at depth 8,
        // so obj needs at least two links.
        GameObject secondObj = obj.GetComponent<DominaPlaceHolder>().connectedDots[1].gameObject;

        newPos.x = firstObj.transform.position.x + ((secondObj.transform.position.x - firstObj.transform.position.x) / 2f);
        newPos.y = firstObj.transform.position.y + ((secondObj.transform.position.y - firstObj.transform.position.y) / 2f);
        newPos.z = 8f;
        pointer.GetComponent<PointerAnim>().SetDestinationVector(newPos);

        firstObj.GetComponent<BoxCollider>().enabled = true;
        secondObj.GetComponent<BoxCollider>().enabled = true;
    }

    public void SetClick(GameObject obj)
    {
        // For these four pieces the hint step is just advanced and nothing else changes.
        if (obj.name.Equals("Domina (6)") || obj.name.Equals("Domina (10)")
            || obj.name.Equals("Domina (11)") || obj.name.Equals("Domina (14)"))
        {
            Debug.Log("Once!");
            HintWithAssets.instance.SetNextStepDone();
            return;
        }
        else
        {
            transform.parent.parent.parent.GetComponent<DomineController>().pointer.GetComponent<OnEnableOnDisable>().SetPosition(obj.transform);
        }
        obj.GetComponent<ObjectClickEvents>().EnableAll();
        obj.GetComponent<ObjectClickEvents>().DisableDrag();
        transform.parent.parent.parent.GetComponent<DomineController>().pointer.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 50;
    }

    private void Update()
    {
        // Kept at 50 every frame so the hint finger draws above the pieces, whose orders stop at
        // 44.
        pointer.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingOrder = 50;
    }
}
