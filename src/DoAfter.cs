/*
 * Raises Event after secounds seconds, either once from Start or on each enable when useOnEnable
 * is set. While looping is true it repeats at the same interval. Either path runs only when the
 * level UI is active or drugiUslov is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DoAfter : MonoBehaviour
{

    public float secounds;
    public UnityEvent Event;
    public bool looping;
    public bool drugiUslov =false;
    public bool useOnEnable;
    
    /// <summary>
    /// Schedules Activation to enable this object after sec seconds; with useOnEnable set, that
    /// enabling starts the timer through OnEnable.
    /// </summary>
    public void ActivateAfter(float sec)
    {
        Invoke("Activation", sec);
    }

    void Activation()
    {
        gameObject.SetActive(true);
    }


    private void Start()
    {
        if (!useOnEnable && (LevelController.instance.LevelUI.activeInHierarchy || drugiUslov)) {
            StartCoroutine(evt());
        }
        
    }

    private void OnEnable()
    {
        if (LevelController.instance.LevelUI.activeInHierarchy || drugiUslov)
        {
            if (useOnEnable)
            {
                StartCoroutine(evt());
            }
        }
    }
    IEnumerator evt()
    {
        yield return new WaitForSeconds(secounds);
        
        Event.Invoke();
        // Each invocation starts a new coroutine, so events are spaced secounds apart.
        if (looping)
        {
            StartCoroutine(evt());
        }
    }
}
