/*
 * Applies the configured sorting layer name and order to this object's Renderer at Start.
 */
using UnityEngine;

public class TextLayer : MonoBehaviour {

    public string NazivLayera = "Default";
    public int sortingOrder;
    // Use this for initialization
	void Start () {

        GetComponent<Renderer>().sortingLayerName = NazivLayera;
        GetComponent<Renderer>().sortingOrder = sortingOrder;
        
    }
	
}
