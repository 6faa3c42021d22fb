/*
 * Mixes two colours. The first SelectColor call stores the chosen flask in the static
 * selectedColor and, if no child of the vial is active, shows the vial child named like that
 * flask. A second call with a different flask passes both colour ids to EmptyFlask.ChangeSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorsMixer : MonoBehaviour {

    public static GameObject selectedColor = null;
    public GameObject vial;
    public int counter;
    private void Start()
    {
        selectedColor = null;
    }

    public void SelectColor(GameObject obj, string colorId)
    {
        // Picking the same flask twice does nothing, and once counter is 2 every call is ignored
        // until EmptyFlask.ResetFlask sets it back to 0.
        if (counter == 1 && selectedColor != obj)
        {
            counter++;
            vial.GetComponent<EmptyFlask>().ChangeSprite(colorId, selectedColor.GetComponent<ColorFlask>().colorID);
            selectedColor = null;
        }
        else if (counter == 0)
        {
            counter++;
            selectedColor = obj;
            for (int i = 0; i < vial.transform.childCount; i++)
            {
                if(vial.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    return;
                }
            }
            vial.transform.Find(obj.name).gameObject.SetActive(true);
        }
    }
}
