/*
 * Unity component whose Start and Update methods are empty.
 */
using UnityEngine;
public class ColorHintChecker : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
