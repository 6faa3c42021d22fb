using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// No behaviour; the component only exists in the scene.
/// </summary>
public class SubText : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
