/*
 * Hovering here while a ball is held moves it to the linked point once; the shared flag then
 * blocks repeats until the next press.
 */
using UnityEngine;

public class BiologyLvl3Direction : MonoBehaviour
{
    public BiologyLvl3_Point point;
    public static bool enable;

    private void OnMouseOver()
    {
        if (enable)
        {
            if (BilogyLvl3_ballMove1.selected != null)
            {
                point.Click();
                enable = false;
            }
        }
    }
}
