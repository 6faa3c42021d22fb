/*
 * One rotating row of objects whose selected index wraps around. Each step turns every object,
 * plays a sound and reports this row's correctness to FieldController.
 */
using UnityEngine;

public class Line_5_7 : MonoBehaviour
{

    public GameObject[] objects;
    public int correctIndex;
    public bool correct = false;
    int selectedIndex;
    public static int numOfVerticalFields;
  
    /// <summary>
    /// Every row starts with index 2 selected, so correctIndex counts from that start.
    /// </summary>
    void Start()
    {
        selectedIndex = 2;
        numOfVerticalFields = 4;
    }

    
    void Update()
    {
        
    }

    public void ObjectsToLeft()
    {
        // Input is ignored once FieldController.done is set.
        if (!FieldController.done)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            // Moving left advances the index with wrap-around: with 5 objects, index 4 becomes 0.
            selectedIndex++;
            if (selectedIndex >= objects.Length)
                selectedIndex = 0;

            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].GetComponent<LineObject>().ToLeft();
            }

            CheckCorrection();
        }

    }

    public void ObjectsToRight()
    {
        if (!FieldController.done)
        {
            SoundsController.soundsController.PlaySound(SoundsController.SOUND_IDS.SPIN_SOUND);
            // Moving right steps back with wrap-around: index 0 becomes objects.Length - 1.
            selectedIndex--;
            if (selectedIndex < 0)
                selectedIndex = objects.Length - 1;

            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].GetComponent<LineObject>().ToRight();
            }

            CheckCorrection();
        }

    }

    private void CheckCorrection()
    {
        if (correctIndex == selectedIndex)
        {
            correct = true;
        }
        else
            correct = false;

        // Every move triggers a full re-check of all rows, not just this one.
        FieldController.instance.CheckFields();
    }
}
