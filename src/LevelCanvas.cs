/*
 * Attaches its Canvas to the main camera at planeDistance. When no Tutorial component is present,
 * it tints the first child's image translucent black, and it shrinks that child to zero scale
 * while the level UI is hidden. The four Turn methods have empty bodies.
 */
using UnityEngine;


public class LevelCanvas : MonoBehaviour
{
    private bool anim;
    public static LevelCanvas instance;
    public float planeDistance = 8;


    public Vector3 x;

    private void Start()
    {
        instance = this;
        GetComponent<Canvas>().worldCamera = Camera.main;
        GetComponent<Canvas>().planeDistance = planeDistance;
        if (GetComponent<Tutorial>() == null)
        {
            transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0.4f);
        }
        if(!LevelController.instance.LevelUI.activeInHierarchy)
        {
            instance.transform.GetChild(0).transform.localScale = Vector3.zero;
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
