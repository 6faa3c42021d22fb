/*
 * Keeps an inspector-edited list of external apps, mostly social and share targets, reorders it
 * for some detected countries and marks which ones can be launched on the device. Init must run
 * before the installed flags mean anything: it resets the iOS-disabled flag on two entries,
 * reorders extApps, then queries Android's package manager for each entry. The installed flags are
 * refreshed again whenever the application pauses or resumes. Other code reads the list through
 * the static _instanca and the two lookup methods, so the list order is also the order that code
 * walks.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Malee;

public class CheckExternalApps : MonoBehaviour {
    /// <summary>
    /// Set in the constructor, so it holds whichever instance was constructed last.
    /// </summary>
    public static CheckExternalApps _instanca;

    public enum appList { Facebook, FacebookKompanija, Twitter, TwitterKompanija,Instagram,InstagramKompanija, Viber,Line,Invite,DefaultShare,VK,Youtube,Emma,Masha,Oscar,LadyDog,TalkingSanta,SantaClaus, Telegram, Kimmy, Anna, PregnantEmma, KAKAO_TALK, OK, Loui,Google }

    [Serializable]  public class ExternalApps
    {
        public appList appName;
        /// <summary>
        /// Primary package name checked on Android; appBundle2 holds alternates that are tried only
        /// when this one is not launchable and defaultHas is false.
        /// </summary>
        public string appBundle;
        public string[] appBundle2;
        public string appBundleIOS;
        public bool installed;
        /// <summary>
        /// When true the entry counts as installed whatever the package check returns.
        /// </summary>
        public bool defaultHas;
        public bool disabledForIOS;
    }

    [Serializable]  public class ExternalAppsFinal: ReorderableArray<ExternalApps> { };

    [Reorderable]
    public ExternalAppsFinal extApps;

    /// <summary>
    /// Preferred leading order that Init applies for Korea and Japan; RusiaExternalAppsOrder does
    /// the same for Russia.
    /// </summary>
    public appList[] KoreaJapanExternalAppsOrder;
    public appList[] RusiaExternalAppsOrder;

    public CheckExternalApps()
    {
        _instanca = this;
    }


    public void Init () {

        // Passing false clears disabledForIOS on the Facebook and Twitter entries.
        SetUpForIOS(false);

        GeoLocationHelper.DetectedCountry country = GeoLocationHelper.geoLocationHelper.ReturnCountryForShare();

        if (country == GeoLocationHelper.DetectedCountry.RUSSIA)
        {

            // Entries named in RusiaExternalAppsOrder move to the front in that order and the rest
            // follow in their existing order; e.g. list [Facebook, VK, OK] with order [OK, VK]
            // gives [OK, VK, Facebook]. Names missing from the list, or repeated in the order, add
            // nothing because a matched entry has already been removed from extApps.
            ExternalAppsFinal tmpExtApps = new ExternalAppsFinal();

            for (int i = 0; i < RusiaExternalAppsOrder.Length; i++)
            {
                for (int j = 0; j < extApps.Length; j++)
                {
                    if (RusiaExternalAppsOrder[i] == extApps[j].appName)
                    {
                        tmpExtApps.Add(extApps[j]);
                        // The break leaves the inner loop straight after the removal, and the
                        // removals leave extApps holding only the unmatched entries for the loop
                        // below.
                        extApps.Remove(extApps[j]);
                        break;
                    }
                }
            }

            for (int i = 0; i < extApps.Length; i++)
            {
                tmpExtApps.Add(extApps[i]);
            }
            extApps = tmpExtApps;
        }
        else if(country == GeoLocationHelper.DetectedCountry.KOREA  || country == GeoLocationHelper.DetectedCountry.JAPAN)
        {
            // Same reordering as the Russia branch, driven by KoreaJapanExternalAppsOrder.
            ExternalAppsFinal tmpExtApps = new ExternalAppsFinal();

            for (int i = 0; i < KoreaJapanExternalAppsOrder.Length; i++)
            {
                for (int j = 0; j < extApps.Length; j++)
                {
                    if (KoreaJapanExternalAppsOrder[i] == extApps[j].appName)
                    {
                        tmpExtApps.Add(extApps[j]);
                        extApps.Remove(extApps[j]);
                        break;
                    }
                }
            }

            for (int i = 0; i < extApps.Length; i++)
            {
                tmpExtApps.Add(extApps[i]);
            }
            extApps = tmpExtApps;
        }

        // Runs after reordering so the flags are set on the final list.
        CheckInstalledApps();
    }

    void SetUpForIOS(bool arg)
    {
        for (int i = 0; i < extApps.Length; i++)
        {
            if(extApps[i].appName == appList.Facebook)
            {
                extApps[i].disabledForIOS = arg;
            }
            if (extApps[i].appName == appList.Twitter)
            {
                extApps[i].disabledForIOS = arg;
            }
        }
    }

    void CheckInstalledApps()
    {
        for (int i = 0; i < extApps.Length; i++)
        {
            // The primary package is queried first and defaultHas can still mark the entry
            // installed when that query fails.
            if (IsAppInstalled(extApps[i].appBundle) || extApps[i].defaultHas)
            {
                extApps[i].installed = true;
            }
            else if (extApps[i].appBundle2.Length != 0)
            {
                // Any launchable alternate marks the entry installed and stops the search; if none
                // is launchable, the last iteration leaves installed false.
                for (int j = 0; j < extApps[i].appBundle2.Length; j++)
                {
                    if (IsAppInstalled(extApps[i].appBundle2[j]))
                    {
                        extApps[i].installed = true;
                        break;
                    }
                    else
                    {
                        extApps[i].installed = false;
                    }
                }
            }
            else
            {
                extApps[i].installed = false;
            }
        }
    }

    public bool ifAppInstalled(appList arg)
    {
        int indexApp = 0;
        for (int i = 0; i < extApps.Length; i++)
        {
            if (extApps[i].appName == arg)
            {
                indexApp = i;
                break;
            }
        }
        if (extApps[indexApp].installed)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool ifAppDisabledForIOS(appList arg)
    {
        int indexApp = 0;
        for (int i = 0; i < extApps.Length; i++)
        {
            if (extApps[i].appName == arg)
            {
                indexApp = i;
                break;
            }
        }
        if (extApps[indexApp].disabledForIOS)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    void OnApplicationPause(bool isPaused)
    {
        // Both pausing and resuming refresh the flags, so apps installed or removed while the game
        // was in the background are picked up.
        CheckInstalledApps();
    }

    /// <summary>
    /// Android-only check: asks the current activity's PackageManager for a launch intent, which is
    /// null when the package has no launchable activity. Any Java exception during the call is
    /// swallowed and reported as not installed.
    /// </summary>
    public bool IsAppInstalled(string bundleID)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");
        AndroidJavaObject launchIntent = null;

        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
        }
        catch (System.Exception)
        {
        }

        if (launchIntent == null)
        { 
            return false;
        }
        else
        {
            return true;
        }
    }
}
