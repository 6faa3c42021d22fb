using UnityEngine;

/// <summary>
/// The wheel's stopper: remembers the last "pair" field that passed it, and when the wheel has
/// stopped grants that field's prize by SpinWheel's rule.
/// </summary>
public class Stoper : MonoBehaviour
{
    private GameObject lastField;

    private void OnTriggerEnter(Collider col)
    {
        if (col.tag == "pair")
        {
            lastField = col.gameObject;
        }
    }

    public void CheckPrize()
    {
        if (lastField != null)
        {
            SpinWheel.TakeReward(lastField.name);
        }
    }
}
