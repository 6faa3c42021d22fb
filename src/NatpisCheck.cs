/*
 * Each frame reads its sprite's alpha and, once it reaches 0.6, fires OnHalfColor a single time.
 */
using UnityEngine;
using UnityEngine.Events;

public class NatpisCheck : MonoBehaviour
{
    public UnityEvent OnHalfColor;
    void Update()
    {
        if (gameObject.GetComponent<SpriteRenderer>().color.a >= 0.6f)
        {
            OnHalfColor.Invoke();
            enabled = false;
        }
    }
}
