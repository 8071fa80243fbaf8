/*
 * Serializable set of ad unit id strings for interstitial, banner and rewarded video placements on
 * Android and iOS, grouped under Inspector headers.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Admob
{
    [Header("Interstitial")]
    public string levelFailedInterstitial;
    public string crossLevelInterstitial;
    public string iosInterstitial;

    [Header("Banner")]
    public string androidBanner;
    public string iosBanner;

    [Header("RewardedVideo")]
    public string skipLevelRewarded;
    public string unlockPlayersRewarded;
    public string iosRewarded;
}
