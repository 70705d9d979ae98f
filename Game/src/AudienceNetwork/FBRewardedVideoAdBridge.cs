/*
 * Declares rewarded video ad callback shapes: the public ones take nothing or an error string, and
 * the internal ones add an int uniqueId first.
 */
using UnityEngine;
using System;
using AudienceNetwork.Utility;

namespace AudienceNetwork
{
    public delegate void FBRewardedVideoAdBridgeCallback();
    public delegate void FBRewardedVideoAdBridgeErrorCallback(String error);
    delegate void FBRewardedVideoAdBridgeExternalCallback(int uniqueId);
    delegate void FBRewardedVideoAdBridgeErrorExternalCallback(int uniqueId, String error);
}
