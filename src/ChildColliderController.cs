/*
 * Turns all BoxColliders under this object's first child on or off together, and does nothing when
 * there are no children. GetComponentsInChildren includes that child itself and skips inactive
 * objects by default.
 */
using UnityEngine;

public class ChildColliderController : MonoBehaviour {

    public void DisableChilds()
    {
        if(this.transform.childCount > 0)
        {
            BoxCollider[] boxs = this.transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
            foreach(BoxCollider b in boxs)
            {
                b.enabled = false;
            }
        }
    }

    public void EnableChilds()
    {
        if (this.transform.childCount > 0)
        {
            BoxCollider[] boxs = this.transform.GetChild(0).transform.GetComponentsInChildren<BoxCollider>();
            foreach (BoxCollider b in boxs)
            {
                b.enabled = true;
            }
        }
    }
}
