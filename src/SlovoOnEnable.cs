/*
 * Hides this object whenever it is enabled while slovo's collider is off.
 */
using UnityEngine;

public class SlovoOnEnable : MonoBehaviour
{
    public BoxCollider slovo;

    void OnEnable()
    {
        if(!slovo.enabled)
            gameObject.SetActive(false);
    }
}
