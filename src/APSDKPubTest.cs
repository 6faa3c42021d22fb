/*
 * Drives the APSDK payment, redeem, IAP-list and order-check calls from public methods and prints
 * every SDK callback to an on-screen Text. Start subscribes one handler to each SDK event, and
 * each handler formats its arguments into a line through log. pay stores a time-based order ID in
 * a field that checkOrder later sends, so checkOrder asks about the order from the most recent pay
 * call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using AppicPlay;

public class APSDKPubTest : MonoBehaviour 
{
    public Text logText;

    private string orderID;

    void Start () {
        APSDK.PayFailed += APPub_PayFailed;
        APSDK.PaySuccess += APPub_PaySuccess;

        APSDK.RedeemFailed += APPub_RedeemFailed;
        APSDK.RedeemSuccess += APPub_RedeemSuccess;

        APSDK.IAPLoadFailed += APPub_IAPLoadFailed;
        APSDK.IAPLoadSuccess += APPub_IAPLoadSuccess;

        // The order-check outcome arrives on one of four events: a failure, or one of three
        // completion states.
        APSDK.CheckOrderFailed += APPub_CheckOrderFailed;
        APSDK.CheckResultOrderCompleted += APPub_CheckResultOrderCompleted;
        APSDK.CheckResultOrderNotCompleted += APPub_CheckResultOrderNotCompleted;
        APSDK.CheckResultOrderCompletedAndHasAlreadyCheckedBefore += APPub_CheckResultOrderCompletedAndHasAlreadyCheckedBefore;
	}

    private void APPub_CheckResultOrderCompletedAndHasAlreadyCheckedBefore(string obj)
    {
        log("checkOrder: " + obj + ", orderCompletedAndHasAlreadyCheckedBefore");
    }

    private void APPub_CheckResultOrderNotCompleted(string obj)
    {
        log("checkOrder: " + obj + ", orderNotCompleted");
    }

    private void APPub_CheckResultOrderCompleted(string obj)
    {
        log("checkOrder: " + obj + ", orderCompleted");
    }

    private void APPub_CheckOrderFailed(string obj)
    {
        log("checkOrder: " + obj + ", orderCheckFailed");
    }

    /// <summary>
    /// Builds one "key: k, value: v" line per entry, each ending in a newline; an empty dictionary
    /// yields an empty string, and values are turned to text by string concatenation.
    /// </summary>
    private string dictToString(Dictionary<string, object> dict)
    {
        string str = "";

        foreach (string k in dict.Keys)
        {
            str += "key: " + k + ", value: " + dict[k] + "\n";
        }

        return str;
    }

    private void log(string msg)
    {
        // Unlike the launch scene's log, the message comes before the newline and nothing is
        // written to the console.
        logText.text = logText.text + msg + "\n";
    }

    private void APPub_IAPLoadFailed(int arg1, string arg2)
    {
        log("loadIAPFailed: errorCode:" + arg1 + ", errorMsg: " + arg2);
    }

    /// <summary>
    /// Logs the count first, then one line per IAP with its ID, channel IAP ID, product name and
    /// price.
    /// </summary>
    private void APPub_IAPLoadSuccess(List<APIAP> obj)
    {
        log("loadIAPSuccess: iapCount: " + obj.Count);
        for (int i = 0; i < obj.Count; ++i)
        {
            APIAP iap = obj[i];
            log("iap: id: " + iap.iapID + ", channelIAPID: " + iap.channelIAPID + ", productName: " + iap.productName + ", price: " + iap.price);
        }
    }

    private void APPub_RedeemSuccess(string arg1, string jsonString, Dictionary<string, object> arg2)
    {
        log("redeemSuccess, redeemCode: " + arg1 + ", jsonString: " + jsonString + ", parsedDictionary: " + this.dictToString(arg2));
    }

    private void APPub_RedeemFailed(string arg1, int arg2, string arg3)
    {
        log("redeemFailed, redeemCode:" + arg1 + ", errorCode: " + arg2 + ", errorMsg: " + arg3);
    }


    private void APPub_PaySuccess(string iapID, string obj)
    {
        log("paySuccess: iapID: " + iapID + ", orderID: " + obj);
    }

    private void APPub_PayFailed(string iapID, string arg1, int arg2, string arg3)
    {
        log("payfailed: iapID: " + iapID + ", orderID:" + arg1 + ", errorCode: " + arg2 + ", errorMsg: " + arg3);
    }

    public void pay()
    {
        // The order ID is the current local time in the current culture's default string format,
        // so two pays within the same second produce the same ID.
        System.DateTime now = System.DateTime.Now;
        orderID = now.ToLocalTime().ToString();

        APSDK.pay("testIAPID", orderID);
    }

    public void checkOrder()
    {
        APSDK.checkOrder(orderID);
    }

    public void redeemCode()
    {
        APSDK.redeemCode("YOUR_REDEEM_CODE");
    }

    public void pauseGame()
    {
        APSDK.pauseGame();
    }

    public void exitGame()
    {
        APSDK.exitGame();
    }

    public void clearLog()
    {
        logText.text = "";
    }

    public void showChannelID()
    {
        this.log("channelID:" + APSDK.getChannelID());
    }

    public void loadIAP()
    {
        APSDK.loadIAPList(2000);
    }
}
