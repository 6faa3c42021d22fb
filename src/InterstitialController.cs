/*
 * Tracks interstitial requests in a singleton that survives scene loads and guards each request
 * with a 2 second timeout. ShowInterstitial ignores a repeat of the last location type, records
 * the new type and starts the timeout coroutine. InterstitialOpened or InterstitialNoFill stop
 * that coroutine; if neither arrives in time, the coroutine calls InterstitialNoFill itself and
 * then sets skipIntersttitialFinishedProcedure. InterstitialClosed stamps the close time.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
public class InterstitialController : MonoBehaviour
{
    public enum InterstitialLocationType
    {
        NOT_INITIALIZED,
        ENTRY_CONTINUE
    }
    public UnityEvent onNextLevelInterstitial;

    /// <summary>
    /// Assigned in the constructor, so it points at the most recently constructed instance.
    /// </summary>
    public static InterstitialController interstitialController;
    
    static int minTimeBetweenAdsMS = 60000;
    private DateTime timeWhenLastInterstitialWasClosed;
    public InterstitialController.InterstitialLocationType lastInterstitialLocationInvokeType;

    // Safe interstitial switch
    private bool skipIntersttitialFinishedProcedure = false;
    private float safeSwitchIntersttitalCorutineTime = 2f;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        minTimeBetweenAdsMS = 60000;
        // Places the last close time 60000 ms in the past, so the app starts as if the minimum gap
        // between ads had already passed.
        this.timeWhenLastInterstitialWasClosed = DateTime.Now.AddMilliseconds((double)(-(double)InterstitialController.minTimeBetweenAdsMS));
    }

    public InterstitialController()
    {
        InterstitialController.interstitialController = this;
    }

    public void ShowInterstitial(InterstitialController.InterstitialLocationType interstitialLocationType)
    {
        
         // The field starts at NOT_INITIALIZED, so the first ENTRY_CONTINUE request goes through,
         // while repeats return here until the type is reset.
         if (lastInterstitialLocationInvokeType == interstitialLocationType)
            return;
        this.lastInterstitialLocationInvokeType = interstitialLocationType;

        
        StartSafeSwitch();
        Debug.Log("____ InterstitialController ShowInterstitial " + "ShowInterstitial");
    }

    private void StartSafeSwitch()
    {
        // The flag is cleared for every new request, and any running timeout is stopped first so
        // only one copy runs.
        this.skipIntersttitialFinishedProcedure = false;
        base.StopCoroutine("SafeInterstitialSwitchCorutine");
        base.StartCoroutine("SafeInterstitialSwitchCorutine");
    }

    private void StopSafeSwitch()
    {
        base.StopCoroutine("SafeInterstitialSwitchCorutine");
    }

    private IEnumerator SafeInterstitialSwitchCorutine()
    {
        yield return new WaitForSeconds(this.safeSwitchIntersttitalCorutineTime);
        // This call runs while the skip flag is still false; the flag is set only afterwards, so
        // later closed or no-fill calls return early.
        InterstitialNoFill();
        this.skipIntersttitialFinishedProcedure = true;
    }

    public void InterstitialClosed()
    {
        
        
        this.timeWhenLastInterstitialWasClosed = DateTime.Now;
        bool flag = this.skipIntersttitialFinishedProcedure;
        if (flag)
            return;

    }

    public void InterstitialOpened()
    {
        StopSafeSwitch();
    }

    public void InterstitialNoFill()
    {
        StopSafeSwitch();
        bool flag = this.skipIntersttitialFinishedProcedure;
        if (flag)
            return;
        
    }

    private void ResetLastInvokeType()
    {
        this.lastInterstitialLocationInvokeType = InterstitialController.InterstitialLocationType.NOT_INITIALIZED;
    }

    private string ReturnInterstitialLocationTypeToString(InterstitialController.InterstitialLocationType location)
    {
        // For example, ENTRY_CONTINUE becomes "entry_continue".
        return Enum.GetName(location.GetType(), location).ToLower();
    }
}
