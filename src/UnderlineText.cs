/*
 * Declares a component with one public parameterless method that UI events can call.
 */
using UnityEngine;

public class UnderlineText : MonoBehaviour
{
    public void SetUnderlineForRestorePurchase()
    {
        
    }
}
