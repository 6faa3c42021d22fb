/*
 * Rotates a row of objects one step and sets correct when the chosen index equals correctIndex.
 * Each rotation then asks FieldCheck to test all rows, so FieldCheck.instance must already be set.
 */
using UnityEngine;

public class LineCorrect : MonoBehaviour
{
    public static int numOfVerticalFields;
    public GameObject[] objects;
    public int correctIndex;
    public bool correct;
    public int startPlace;
    private int selectedIndex;

    private void Start()
    {
        selectedIndex = startPlace;
        numOfVerticalFields = 4;
    }

    private void Update()
    {
    }

    public void ObjectsToLeft()
    {
        // Wraps at the ends: with 4 objects, index 3 goes to 0 here, and 0 goes to 3 in
        // ObjectsToRight.
        selectedIndex++;
        if (selectedIndex >= objects.Length)
        {
            selectedIndex = 0;
        }

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].GetComponent<LineObject>().ToLeft();
        }
        CheckCorrection();
    }

    public void ObjectsToRight()
    {
        selectedIndex--;
        if (selectedIndex < 0)
        {
            selectedIndex = objects.Length - 1;
        }

        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].GetComponent<LineObject>().ToRight();
        }
        CheckCorrection();
    }

    void CheckCorrection()
    {
        if (correctIndex == selectedIndex)
        {
            correct = true;
        }
        else
        {
            correct = false;
        }
        FieldCheck.instance.CheckFields();
    }
}
