/*
 * Assigns mat to the sprite renderer once the delay in seconds passed to Change has elapsed.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{

    public Material mat;
    public SpriteRenderer sr;

    public void Change(float delay)
    {
        Invoke("ApplyMaterial", delay);
    }

    void ApplyMaterial()
    {
       
        sr.material = mat;
    }
}
