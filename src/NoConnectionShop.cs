/*
 * Hides and restores the screens behind a no-connection dialog, depending on where the dialog was
 * opened from. A caller first records the source with CheckFromWhere. OnEnableDialog then
 * schedules delay, which deactivates the screens tied to that source, and OnDisable reactivates
 * the same set when this component is disabled. Both switches select their screens by the same
 * source string, so they must stay in step.
 */
using UnityEngine;
using UnityEngine.Events;

public class NoConnectionShop : MonoBehaviour
{
  /// <summary>
  /// Indexed 0 to 9 by the switches, so the array needs at least ten entries; 7 goes with screens
  /// 0, 1, 4 and 5, while 8 and 9 go with 2 and 6.
  /// </summary>
  public GameObject[] screens;
  private string fromWhere;

  public void CheckFromWhere(string name)
  {
    this.fromWhere = name;
  }

  public void OnDisable()
  {
    // A source that matches no case, including one never set, leaves every screen unchanged.
    switch (this.fromWhere)
    {
      case "startScreen":
        this.screens[0].SetActive(true);
        this.screens[7].SetActive(true);
        break;
      case "shop":
        this.screens[1].SetActive(true);
        this.screens[7].SetActive(true);
        break;
      case "shopUI":
        this.screens[2].SetActive(true);
        this.screens[8].SetActive(true);
        this.screens[9].SetActive(true);
        break;
      case "finish":
        // The first six persistent listeners of this screen's OnStart onDisable event were
        // switched off before the screen was hidden; they are set back to RuntimeOnly before it is
        // shown again.
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(0, UnityEventCallState.RuntimeOnly);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(1, UnityEventCallState.RuntimeOnly);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(2, UnityEventCallState.RuntimeOnly);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(3, UnityEventCallState.RuntimeOnly);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(4, UnityEventCallState.RuntimeOnly);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(5, UnityEventCallState.RuntimeOnly);
        this.screens[3].SetActive(true);
        break;
      case "rateDialog":
        this.screens[0].SetActive(true);
        this.screens[4].SetActive(true);
        this.screens[7].SetActive(true);
        break;
      case "settingsRate":
        this.screens[5].SetActive(true);
        this.screens[7].SetActive(true);
        break;
      case "settingsUIRate":
        this.screens[6].SetActive(true);
        this.screens[8].SetActive(true);
        this.screens[9].SetActive(true);
        break;
    }
  }

  public void OnEnableDialog()
  {
    // Hiding goes through Invoke after a 0.0008-second delay instead of happening directly.
    this.Invoke("delay", 0.0008f);
  }

  private void delay()
  {
    switch (this.fromWhere)
    {
      case "startScreen":
        this.screens[0].SetActive(false);
        this.screens[7].SetActive(false);
        break;
      case "shop":
        this.screens[1].SetActive(false);
        this.screens[7].SetActive(false);
        break;
      case "shopUI":
        this.screens[2].SetActive(false);
        this.screens[8].SetActive(false);
        this.screens[9].SetActive(false);
        break;
      case "finish":
        // Listeners are switched off before the screen is deactivated, the reverse of the order in
        // OnDisable.
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(0, UnityEventCallState.Off);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(1, UnityEventCallState.Off);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(2, UnityEventCallState.Off);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(3, UnityEventCallState.Off);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(4, UnityEventCallState.Off);
        this.screens[3].GetComponent<OnStart>().onDisable.SetPersistentListenerState(5, UnityEventCallState.Off);
        this.screens[3].SetActive(false);
        break;
      case "rateDialog":
        this.screens[0].SetActive(false);
        this.screens[4].SetActive(false);
        this.screens[7].SetActive(false);
        break;
      case "settingsRate":
        this.screens[5].SetActive(false);
        this.screens[7].SetActive(false);
        break;
      case "settingsUIRate":
        this.screens[6].SetActive(false);
        this.screens[8].SetActive(false);
        this.screens[9].SetActive(false);
        break;
    }
  }
}
