/*
 * Clicks this object's Button when Escape goes down, but only while the shared static listenEscape
 * is true and CommunicationController reports no active ChartBoost.
 */
using UnityEngine;
using UnityEngine.UI;

public class BackButton : MonoBehaviour {

    public static bool listenEscape = true;
	// Update is called once per frame
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape) && listenEscape && !CommunicationController.communicationController.WasChartBoostActive())
        {
            GetComponent<Button>().onClick.Invoke();
        }
	}

    public void SetBackBtnInteractive(bool b)
    {
        listenEscape = b;
    }
}
