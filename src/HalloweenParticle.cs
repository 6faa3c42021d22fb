using UnityEngine;

/// <summary>
/// Start and Update are empty, so the component does nothing at runtime.
/// </summary>
public class HalloweenParticle : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
