/*
 * Declares ad view callback shapes: the public ones take nothing or an error string, and the
 * internal ones add an int uniqueId first. Also defines banner sizes and screen positions.
 */
using UnityEngine;
using System;
using AudienceNetwork.Utility;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(String error);
    delegate void FBAdViewBridgeExternalCallback(int uniqueId);
    delegate void FBAdViewBridgeErrorExternalCallback(int uniqueId, String error);

    /// <summary>
    /// Both enums set their integer values explicitly, so reordering members keeps each number.
    /// </summary>
    public enum AdSize
    {
        BANNER_HEIGHT_50 = 0,
        BANNER_HEIGHT_90 = 1,
        RECTANGLE_HEIGHT_250 = 2
    }

    public enum AdPosition
    {
        CUSTOM = 0,
        TOP = 1,
        BOTTOM = 2
    }
}
