/*
 * Prepares a tutorial canvas at Start. It binds the canvas to the main camera unless snake is set,
 * applies planeDistance (8 by default), and tints the first child's Image to 40% black when the
 * object has no Tutorial component.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUIHelper : MonoBehaviour
{
    public float planeDistance=8;
    bool anim;
    public Vector3 x;
    public bool snake;
    // Start is called before the first frame update
    void Start()
    {
        if (!snake)
        {
            GetComponent<Canvas>().worldCamera = Camera.main;
        }
        GetComponent<Canvas>().planeDistance = planeDistance;
        if (GetComponent<Tutorial>() == null)
        {
            transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, 0.4f);
        }
    }

    public void TurnOn()
    {
    }
    public void TurnOff()
    {
        
    }
    public void TurnAnimOn()
    {
    }
    public void TurnAnimOff()
    {
        
      
    }
}
