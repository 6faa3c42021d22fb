/*
 * Shows a digit by switching a fixed set of mask objects on or off, with one pattern for each
 * value from 0 to 9. OnEnable applies the Inspector-set numberToSet when the Informatika flag is
 * on, and other code can call SetNumber directly at any time.
 */
using UnityEngine;

public class DisplayNumber8Segments : MonoBehaviour
{
    /// <summary>
    /// When true, OnEnable pushes numberToSet into the display each time the object is enabled, so
    /// a value changed while the object was disabled shows when it is enabled again.
    /// </summary>
    public bool Informatika;
    public int numberToSet;
    public GameObject[] masks;
    void OnEnable()
    {
        if (Informatika) SetNumber(numberToSet);
    }

   /// <summary>
   /// Each case walks the whole masks array and sets every entry, so the result never depends on
   /// the digit shown before. Values outside 0 to 9 match no case and leave the masks as they were.
   /// Indices past masks.Length are never reached, so a shorter array does not throw; it just loses
   /// those masks.
   /// </summary>
   public void SetNumber(int num) {

        switch (num)
        {

            // For 0, only mask 1 is active and all the others are off.
            case 0:
                for (int i=0; i<masks.Length; i++)
                {
                    if (i == 1)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;

            // Unlike most cases, this one lists the masks to turn off: every mask except 4 and 6
            // stays active.
            case 1:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 4 || i==6)
                    {
                       masks[i].SetActive(false);
                    }
                    else  masks[i].SetActive(true);
                }
                break;
            case 2:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 3 || i == 6)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;
            case 3:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 3 || i ==5)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;
            case 4:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 0 || i == 2 || i==5)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;
            case 5:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 4 || i == 5)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;
            case 6:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 4 )
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;
            case 7:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 0 || i == 4 || i==6)
                    {
                        masks[i].SetActive(false);
                    }
                    else masks[i].SetActive(true);
                }
                break;
            // Eight is the only value that deactivates every mask.
            case 8:
                for (int i = 0; i < masks.Length; i++)
                {
                        masks[i].SetActive(false);
                }
                break;
            case 9:
                for (int i = 0; i < masks.Length; i++)
                {
                    if (i == 5)
                    {
                        masks[i].SetActive(true);
                    }
                    else masks[i].SetActive(false);
                }
                break;

        }
    
    }
}
