/*
 * Swaps UI panels: CheckSaveLoad deactivates each object in toDisable, then activates each object
 * in toEnable.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveLoadCloudHelper : MonoBehaviour {
    public GameObject settingsDialog;
    public GameObject cloudDisabledDialog;
    public GameObject[] toEnable;
    public GameObject[] toDisable;

    private void OnEnable()
    {
    }


    public void CloudDisabledDialog()
    {
    }

    public void CheckSaveLoad(bool save)
    {
        foreach (GameObject go in toDisable)
        {
            go.SetActive(false);
        }
        // Enabling runs second, so an object listed in both arrays ends up active.
        foreach (GameObject go in toEnable)
        {
            go.SetActive(true);
        }
    }
}
