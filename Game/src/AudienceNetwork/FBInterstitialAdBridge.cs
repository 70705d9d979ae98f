/*
 * Declares interstitial ad callback shapes: the public ones take nothing or an error string, and
 * the internal ones add an int uniqueId first.
 */
using UnityEngine;
using System;
using AudienceNetwork.Utility;

namespace AudienceNetwork
{
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(String error);
    delegate void FBInterstitialAdBridgeExternalCallback(int uniqueId);
    delegate void FBInterstitialAdBridgeErrorExternalCallback(int uniqueId, String error);
}
