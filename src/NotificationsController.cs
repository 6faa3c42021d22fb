/*
 * When the app is paused, reads one localized text from the attached XML asset and asks
 * CommunicationController to schedule each configured notification with its own id and interval
 * and that shared text.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class NotificationsController : MonoBehaviour {
  public Notification[] notifications;
        public TextAsset xml;

        private void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                Debug.Log("CRASH_TAG OnApplicationPause2!!!!!!");

                string str1 = "id_" + (object)999;
                // The last path step is the language saved in PlayerPrefs, defaulting to english,
                // so with no saved language the text comes from
                // //notification_text/id_999/english.
                string xpath = "//notification_text/" + str1 + "/" + PlayerPrefs.GetString("language", "english");
                XmlDocument xmlDocument = new XmlDocument();
                string xml = this.xml.text;

                xmlDocument.Load((TextReader)new StringReader(xml));
                string innerText = xmlDocument.SelectSingleNode(xpath).InnerText;

                if (pauseStatus)
                {
                    bool timerStarted = Timer.timerStarted;
                    // Conditional entries are handed on only while the spin timer runs.
                    foreach (Notification notification in notifications)
                    {
                        if (!notification.uslovna || timerStarted)
                        {
                            // Each notification gets the same innerText; only the id and interval
                            // differ between entries.
                            CommunicationController.communicationController.SqueduleNotif(notification.id, innerText, notification.interval);
                        }
                    }
                }

                Debug.Log("CRASH_TAG OnApplicationPause3!!!!!!");
            }
        }

        public NotificationsController()
  {
  }
  [Serializable]
  public class Notification
  {
    public int id;
    public int interval;
    public string giftID;
    public bool uslovna;
  }
}
