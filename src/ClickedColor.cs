/*
 * Watches the static flags of MoveColors each frame. When two of them are set, it consumes both
 * and spawns a tinted copy of prifab under parent as the mixed color, hiding vial. Each mix
 * appends a code to colors, and the level finishes only after three mixes made in the order green,
 * orange, purple. vial2 exposes vial statically once Start has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClickedColor : MonoBehaviour
{
    public GameObject prifab;
    public GameObject parent;
    public GameObject door;
    public GameObject vial;
    public static GameObject vial2;
    float position;
    List<int> colors = new List<int>();
    int counter;

    void Start()
    {
       vial2 = vial;
    }

    void Update()
    {
        // Codes are green 1, orange 2 and purple 3, so this needs green first, orange second and
        // purple third. Any other order does not finish here.
        if (counter == 3 && colors[0] == 1 && colors[1] == 2 && colors[2] == 3)
        {
            transform.parent.GetComponent<Level>().FinishLevel();
            counter = 0;
        }

        // Pairs are checked in this order within one frame. If all three flags are set, blue and
        // yellow are consumed first and red stays set for a later frame.
        if (MoveColors.blue == true && MoveColors.yellow == true)
        {   
            MoveColors.blue = false;
            MoveColors.yellow = false;

            GameObject prefab = Instantiate(prifab, Vector3.zero, Quaternion.identity, parent.transform);
                prefab.name = "Green";
            prefab.transform.localPosition = new Vector3(-3.716f, -0.506f, -1);
            // Renderer.material gives this instance its own material copy, so the tint leaves the
            // prefab's material unchanged.
            prefab.GetComponent<Renderer>().material.SetColor("_Color", Color.green);
            counter++;
            position += 0.7f;
            colors.Add(1);
            vial.SetActive(false);

            
        }
        if (MoveColors.blue == true && MoveColors.red == true)
        {
            MoveColors.blue = false;
            MoveColors.red = false;
            
            GameObject prefab = Instantiate(prifab, Vector3.zero, Quaternion.identity, parent.transform);
            prefab.name = "Purple";
            prefab.transform.localPosition = new Vector3(-3.716f, -0.506f, -1);
            prefab.GetComponent<Renderer>().material.SetColor("_Color", Color.magenta);
            counter++;
            position += 0.7f;
            colors.Add(3);
            vial.SetActive(false);

            
        }
        if (MoveColors.red == true && MoveColors.yellow == true)
        {
            MoveColors.red = false;
            MoveColors.yellow = false;
            GameObject prefab = Instantiate(prifab, Vector3.zero, Quaternion.identity, parent.transform);
            prefab.name = "Orange";
            prefab.transform.localPosition = new Vector3(-3.716f, -0.506f, -1);
            prefab.GetComponent<Renderer>().material.SetColor("_Color", new Color(1f, 0.5f, 0f));
            counter++;
            position += 0.7f;
            colors.Add(2);
            vial.SetActive(false);   
        }
     }
}
