/*
 * Shows which video reward was earned, read from the static CommunicationController.reward string
 * each time the object is enabled. The object named "RewardFreeHint" toggles the hint and coin
 * panels; any other object toggles three text labels. A null or unrecognised reward changes
 * nothing and leaves the earlier visibility in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class YouWinScreenVideoReward : MonoBehaviour
{
    public GameObject hint;
    public GameObject coins;
    public GameObject coins_text;

    /// <summary>
    /// Static amount shown for the double_coins reward; this file only reads it.
    /// </summary>
    public static int coinsWon;

    public Text freeHintText;
    public Text doubleCoinsText;
    public Text bonusCoinsText;

    private void OnEnable()
    {
        // The branch is chosen by GameObject name, so renaming the object in the scene changes
        // which panel logic runs.
        if(gameObject.name.Equals("RewardFreeHint"))
        {
            CheckRewardScreen();
        } else
        {
            CheckReward();
        }
    }

    private void CheckRewardScreen()
    {
        if (CommunicationController.reward != null)
        {
            if (CommunicationController.reward.Equals("free_hint"))
            {
                coins.SetActive(false);
                hint.SetActive(true);
            }
            else if (CommunicationController.reward.Equals("double_coins"))
            {
                hint.SetActive(false);
                coins_text.GetComponent<Text>().text = coinsWon.ToString();
                coins.SetActive(true);
            } else if (CommunicationController.reward.Equals("200_coins"))
            {
                hint.SetActive(false);
                // The 200_coins reward shows a fixed amount rather than coinsWon.
                coins_text.GetComponent<Text>().text = "200";
                coins.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Enables exactly one of the three labels for each known reward.
    /// </summary>
    private void CheckReward()
    {
        if (CommunicationController.reward != null)
        {
            if (CommunicationController.reward.Equals("free_hint"))
            {
                freeHintText.enabled = true;
                doubleCoinsText.enabled = false;
                bonusCoinsText.enabled = false;
            }
            else if (CommunicationController.reward.Equals("double_coins"))
            {
                freeHintText.enabled = false;
                doubleCoinsText.enabled = true;
                bonusCoinsText.enabled = false;
            }
            else if (CommunicationController.reward.Equals("200_coins"))
            {
                freeHintText.enabled = false;
                doubleCoinsText.enabled = false;
                bonusCoinsText.enabled = true;
            }
        }
    }
}
