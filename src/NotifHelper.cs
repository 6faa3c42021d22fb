/*
 * Shows or hides a badge, made of this object's Image and its first child's Text, every frame.
 * While show is false the badge follows btn.interactable; while it is true the badge stays hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class NotifHelper : MonoBehaviour
{
  public Button btn;
  public bool show;

  void Start()
  {
      // A missing key reads as 0, so show starts true unless notifSpin was stored as 1.
      if (PlayerPrefs.GetInt("notifSpin") == 1)
      {
          this.show = false;
          return;
      }
      else
      {
          this.show = true;
      }
  }

  void Update()
  {
   

    if (!this.show)
    {
      if (this.btn.interactable)
      {
        this.GetComponent<Image>().enabled = true;
        this.transform.GetChild(0).GetComponent<Text>().enabled = true;
      }
      else
      {
        this.GetComponent<Image>().enabled = false;
        this.transform.GetChild(0).GetComponent<Text>().enabled = false;
      }
    }
    else
    {
      this.GetComponent<Image>().enabled = false;
      this.transform.GetChild(0).GetComponent<Text>().enabled = false;
    }
  }

  public void SetShowBool(bool b)
  {
    this.show = b;
  }

  public void SetShowBool2(bool b)
  {
        PlayerPrefs.SetInt("notifSpin", 0);
        this.show = b;
  }
}
