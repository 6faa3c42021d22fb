/*
 * Turns a target object on while any active watched asset sits left of a local X threshold, and
 * turns it off once every watched asset is inactive. A frame where active assets exist but none is
 * left of the threshold leaves the target as it was.
 */
using UnityEngine;

public class AssetPositionEnable : MonoBehaviour
{
    public GameObject[] assetsOnScene;
    public GameObject fieldToTurnON;
    public float turnOnPositionX;
    public float turnOnPositionY;

    private bool allDectivate;
    private bool enable;

    // Start is called before the first frame update
    void Start()
    {
        allDectivate = true;
        enable = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (enable)
        {
            // Reset each frame so that it ends true only when no watched asset is active in the
            // hierarchy; an empty array leaves it true, which hides the field.
            allDectivate = true;
            for (int i = 0; i < assetsOnScene.Length; i++)
            {
                if (assetsOnScene[i].activeInHierarchy && assetsOnScene[i].transform.localPosition.x < turnOnPositionX)
                {
                    {
                        fieldToTurnON.SetActive(true);
                        allDectivate = false;
                    }
                }
                else if (assetsOnScene[i].activeInHierarchy)
                {
                    allDectivate = false;
                }
            }
        }
       
        // Runs even when enable is false, using the last computed flag.
        if (allDectivate && fieldToTurnON.activeInHierarchy)
        {
            fieldToTurnON.SetActive(false);
        }
    }

    /// <summary>
    /// Direct override; Update may reverse it on the next frame if the asset conditions disagree.
    /// </summary>
    public void EnableField(bool b)
    {
		fieldToTurnON.SetActive(b);
    }

}
