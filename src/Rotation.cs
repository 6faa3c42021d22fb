/*
 * Lights numbered dots in order while this object rests on them. Each dot is named with its
 * number; entering one records that number and the time. After a full second of contact, the next
 * expected dot lights and is renamed dot, so it is not counted again. A second spent on any other
 * unlit dot resets every dot to its plain sprite and numeric name and restarts at 1. Reaching 9
 * closes the parent animation, shows the safe and key, and hides the object three levels up one
 * second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotation : MonoBehaviour {
    public GameObject cube1;
    public float speed;
    private float time;
    /// <summary>
    /// Static and set once, so progress is shared by all instances and lasts until a wrong dot
    /// resets it.
    /// </summary>
    private static int counter=1;
    private int activator;
    public Sprite light;
    public Sprite dot;
    public Sprite sefSprite;
    public GameObject parent;
    public GameObject sef;
    public GameObject sefClose;
    public GameObject key;




    public List<GameObject> dots;

    private Camera myCam;
    private Vector3 screenPos;
    private float angleOffset;
    // Use this for initialization
    void Start () {

    }

    private void OnTriggerEnter(Collider other)
    {

        activator =int.Parse( other.name);
        TimePass();
    }
    private void OnTriggerExit(Collider other)
    {

        activator = 0;
    }

    private void OnTriggerStay(Collider other)
    {

        if (Time.time >= time + 1.0f)
        {
           
            if (counter == activator) {


                other.GetComponent<SpriteRenderer>().sprite = light;
                other.name = "dot";
                counter = counter + 1;
                // Resetting the time makes the next dot also wait a full second.
                time = Time.time;
                if (counter == 9)
                {
                    parent.GetComponent<Animator>().Play("Close");
                    sef.GetComponent<SpriteRenderer>().sprite = sefSprite;
                    sef.gameObject.SetActive(true);
                    sef.gameObject.GetComponent<BoxCollider>().enabled = false;

                    key.gameObject.SetActive(true);


                    StartCoroutine(Disable());


                }


            } else if (counter != 0 && other.name != "dot") {
                for (int i = 0; i < dots.Count; i++)
                {
                    dots[i].GetComponent<SpriteRenderer>().sprite = dot;
                    dots[i].name = "" + (i + 1);
                    counter = 1;

                }
            }


            


           


           
           
        }



    }

    private void TimePass()
    {
        time = Time.time;
    }


    private IEnumerator Disable()
    {
        yield return new WaitForSeconds(1);
        transform.parent.parent.parent.gameObject.SetActive(false);
    }
}
