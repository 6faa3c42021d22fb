/*
 * Copies the serialized sorting layer name and order onto this object's MeshRenderer at startup
 * and again whenever the values are edited in the editor.
 */
using UnityEngine;

public class SetMeshRendererSortingLayer : MonoBehaviour
{
    [SerializeField] string sortingLayerName;
    [SerializeField] int sortingOrder;

    public void Start()
    {
        FixRenderer();
    }

    public void FixRenderer()
    {
        MeshRenderer r = GetComponent<MeshRenderer>();
        r.sortingLayerName = sortingLayerName;
        r.sortingOrder = sortingOrder;
    }

    void OnValidate()
    {
        FixRenderer();
    }
}
