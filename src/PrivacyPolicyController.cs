/*
 * Calls SetText each time this component is enabled.
 */
using UnityEngine;

public class PrivacyPolicyController : MonoBehaviour
{

    public void SetText()
    {
    }

    void OnEnable()
    {
        SetText();

    }


    
}
