/*
 * Toggles the colliders in bottles together and exposes the last awakened component through the
 * static instance. While locked, SetAllColliders ignores requests, and the lock and unlock
 * variants apply their value regardless of the lock while setting or clearing it.
 */
using UnityEngine;

public class BocaHelper : MonoBehaviour
{
    public BoxCollider[] bottles;
    public static BocaHelper instance;
    public GameObject pointerDrag;
    bool locked;

    void Awake()
    {
        instance = this;
    }
    public void SetAllColliders (bool b)
    {
        if (locked) return;
        foreach(BoxCollider col in bottles)
        {
            if (col != null)
                col.enabled = b;
        }
    }
    public void SetAndLockColliders(bool b)
    {
        locked = true;
        foreach (BoxCollider col in bottles)
            col.enabled = b;
    }

    public void SetAndUnlockColliders(bool b)
    {
        locked = false;
        foreach (BoxCollider col in bottles)
            col.enabled = b;
    }

    public void SetPointerDrag(bool b)
    {
        pointerDrag.SetActive(b);
    }
}
