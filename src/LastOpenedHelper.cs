/*
 * Hides an object and remembers it so OpenLastObj can show it again. SetForLater must run first,
 * or lastOpened is null.
 */
using UnityEngine;

public class LastOpenedHelper : MonoBehaviour
{
    GameObject lastOpened;
    public void SetForLater(GameObject lastObj)
    {
        lastOpened = lastObj;
        lastObj.SetActive(false);
    }

    public void OpenLastObj()
    {
        lastOpened.SetActive(true);
    }
}
