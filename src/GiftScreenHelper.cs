/*
 * Lays out the gift screen from two CommunicationController flags. It shows the coins and hints
 * objects that apply and moves each one to its anchor, using one anchor for a single item and
 * another pair when both are shown.
 */
using UnityEngine;

public class GiftScreenHelper : MonoBehaviour
{
    public GameObject coins, hints;
    public Transform onlyHintPos;
    public Transform onlyGoldPos;
    public Transform goldBothPos;
    public Transform hintBothPos;

    public void CheckWhatToSet()
    {
        // The checks run in order and each match returns early, so only one layout is applied. The
        // block after them runs only when neither flag is set.
        if (CommunicationController.communicationController.hintsGift && CommunicationController.communicationController.coinsGift) //if two goes both visible
        {
            coins.SetActive(true);
            hints.SetActive(true);

            coins.transform.position = goldBothPos.position;
            hints.transform.position = hintBothPos.position;

            return;
        }
        if (!CommunicationController.communicationController.hintsGift && CommunicationController.communicationController.coinsGift)///else if only gold visible only gold
        {
            coins.SetActive(true);
            hints.SetActive(false);
            coins.transform.position = onlyGoldPos.position;

            return;
        }
        if (CommunicationController.communicationController.hintsGift && !CommunicationController.communicationController.coinsGift)
        {
            coins.SetActive(false);
            hints.SetActive(true);
            hints.transform.position = onlyHintPos.position;

            return;
        }


            coins.SetActive(false);
        hints.SetActive(true);

        coins.transform.position = goldBothPos.position;
        hints.transform.position = hintBothPos.position;
    }
}
