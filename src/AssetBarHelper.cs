/*
 * Each frame, forces the first child of the LevelCanvas instance to scale x, unless that canvas's
 * object name contains "TutorialUI".
 */
using UnityEngine;
using UnityEngine.Events;

public class AssetBarHelper : MonoBehaviour
{
    public Vector3 x;
    void Update()
    {
        if(LevelCanvas.instance!=null && !LevelCanvas.instance.gameObject.name.Contains("TutorialUI"))
            LevelCanvas.instance.transform.GetChild(0).transform.localScale = x;
    }

}
