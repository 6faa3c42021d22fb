/*
 * Copies the inspector's sorting layer name and order onto this object's Renderer once, when it
 * starts.
 */
using UnityEngine;


public class LayerForParticle : MonoBehaviour
{

    public string layer;
    public int red_broj;

    // Use this for initialization
    void Start()
    {

        this.GetComponent<Renderer>().sortingLayerName = layer;
        this.GetComponent<Renderer>().sortingOrder = red_broj;
    }
}
