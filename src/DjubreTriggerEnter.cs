/*
 * Matches trigger colliders by GameObject name against otherName. On enter it stores the object in
 * otherObj and fires OnOtherEnter. On exit it clears otherObj and fires OnOtherExit only when
 * OnExit is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class DjubreTriggerEnter : MonoBehaviour
{

    public string otherName;

    public UnityEvent OnOtherEnter;
    public UnityEvent OnOtherExit;

    public GameObject otherObj;

    public bool OnExit;

    private void OnTriggerEnter(Collider other)
    {

        if (other.name == otherName)
        {
            otherObj = other.gameObject;

            OnOtherEnter.Invoke();
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.name == otherName)
        {
            if (OnExit)
                OnOtherExit.Invoke();

            otherObj = null;

        }
    }
}
