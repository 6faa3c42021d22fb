/*
 * Holds a reference to a points Text; its lifecycle methods do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour
{
    public Text numOfPoints;

    void OnEnable()
    {

    }

    void Start()
    {

    }

    void Update()
    {

    }
}
