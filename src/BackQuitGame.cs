/*
 * On Escape, shows the quit dialog and hides this object. It does nothing if
 * CommunicationController reports Chartboost was active, enabledDialog is false, or an object
 * tagged "native" exists.
 */
using UnityEngine;

public class BackQuitGame : MonoBehaviour 
{
    public GameObject dialog;
    public static bool enabledDialog = true;
    void Update ()
    {
		if(Input.GetKeyDown(KeyCode.Escape) && !CommunicationController.communicationController.WasChartBoostActive() && enabledDialog && GameObject.FindWithTag("native") == null)
        {
            dialog.SetActive(true);
            gameObject.SetActive(false);
        }
	}

    void Izlaz()
    {
        Application.Quit();
    }
}
