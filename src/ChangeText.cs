/*
 * Every frame writes one of four shared static strings, picked by textType, into the Text
 * component on the same object. Assigning a static field therefore updates every label of that
 * type within a frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChangeText : MonoBehaviour
{
    /// <summary>
    /// Set per object to choose which static string this label shows.
    /// </summary>
    public TextType textType;

    public static string zoomText;
    public static string shakeText;
    public static string shakeMove;
    public static string tiltText;

    public enum TextType
    {
        ZOOM,
        SHAKE,
        SHAKE_MOVE,
        TILT,
    }
    void Update()
    {
        PromeniText();
    }

    public void PromeniText()
    {
        if(textType == TextType.ZOOM)
        {
            this.GetComponent<Text>().text = zoomText;
        }
        else if(textType == TextType.SHAKE)
        {
            this.GetComponent<Text>().text = shakeText;
        }
        else if (textType == TextType.SHAKE_MOVE)
        {
            this.GetComponent<Text>().text = shakeMove;
        }
        else if (textType == TextType.TILT)
        {
            this.GetComponent<Text>().text = tiltText;
        }
    }
}
