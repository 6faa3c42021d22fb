/*
 * Asset created from the inspector that holds the app info and the ad slot ids that ValvalioHub
 * passes to APSDK.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ValvalioConfig", menuName = "Valvalio Config")]
public class ValvalioConfig : ScriptableObject
{
    public string appInfo;
    [Header("Advertisement Info")]
    public string splashId;
    public string[] interstitialIds;
    public string bannerId;
    public string nativeExpressId;
}
