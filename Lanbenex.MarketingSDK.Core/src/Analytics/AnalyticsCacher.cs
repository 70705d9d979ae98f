using Lanbenex.MarketingSDK.Core.Ads;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.Analytics
{
  public class AnalyticsCacher : AnalyticsPlatformBase
  {
    #region Constants

    /// <summary>
    /// Maximum record count of analytics logs
    /// </summary>
    private const int MaxRecordCount = 8192;

    #endregion

    #region Member Variables

    /// <summary>
    /// List of cache data to apply in the future
    /// </summary>
    public List<CacheData> requests = null;

    #endregion

    #region Properties

    /// <summary>
    /// Settable only by this class or subclasses; null until assigned.
    /// </summary>
    public override string PlatformID { get; protected set; } = null;

    #endregion

    #region Public Methods

    /// <summary>
    /// Calls cached methods with their cached parameters to the relevant class with given instance
    /// </summary>
    /// <param name="platformInstance">Instance of target interface</param>
    public void ApplyCachedDataToPlatform(AnalyticsPlatformBase platformInstance)
    {
      foreach (CacheData cacheData in requests)
      {
        typeof(AnalyticsPlatformBase).GetMethod(cacheData.methodName).Invoke(platformInstance, cacheData.parameterValues);
      }

      requests.Clear();
    }

    /// <summary>
    /// Initializes the class
    /// </summary>
    public override void Initialize(bool dataSharable)
    {
    }

    /// <summary>
    /// Data sharable situation on user changed
    /// </summary>
    /// <param name="dataSharable">Data sharable or not</param>
    public override void DataSharableChanged(bool dataSharable)
    {
    }

    /// <summary>
    /// Properties can be set with this method to tailor the data collected in your app
    /// </summary>
    /// <param name="propertyName">Name of the user property</param>
    /// <param name="value">Value of the user property</param>
    public override void SetUserProperty(string propertyName, string value)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), propertyName, value);
    }

    /// <summary>
    /// Creates a generic game event with a provided name
    /// </summary>
    public override void LogGenericEvent(string key)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), key);
    }

    /// <summary>
    /// Creates a generic game event with a provided name
    /// </summary>
    public override void LogGenericEventWithParams(string key, Tuple<string, object>[] parameters)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), key, parameters);
    }

    /// <summary>
    /// Creates a level game event with a provided name
    /// </summary>
    public override void LogLevelEvent(int levelProgressIndex, string levelID, LevelStatus status, float? time, Tuple<string, object>[] parameters = null)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), levelProgressIndex, levelID, status, time, parameters);
    }

    /// <summary>
    /// Defines banner ad's load request event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of mediation platform that requested</param>
    /// <param name="adUnitID">Ad unit ID that loading was requested</param>
    public override void LogBannerAdLoadRequestedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines banner ad's load succeeded event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was loaded</param>
    /// <param name="adUnitID">Ad unit ID that ad was loaded</param>
    public override void LogBannerAdLoadedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines banner ad's show event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was showed</param>
    /// <param name="adUnitID">Ad unit ID that ad was showed</param>
    public override void LogBannerAdShownEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines banner ad's click event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of clicked ad platform</param>
    /// <param name="adUnitID">AdUnitID of clicked ad</param>
    public override void LogBannerAdClickedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines banner ad's impression event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of the ad platform</param>
    /// <param name="adUnitID">AdUnitID of the ad</param>
    /// <param name="adInfo">Ad info</param>
    public override void LogBannerAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, adInfo);
    }

    /// <summary>
    /// Defines interstitial ad's load request event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of mediation platform that requested</param>
    /// <param name="adUnitID">Ad unit ID that loading was requested</param>
    public override void LogInterstitialAdLoadRequestedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines interstitial ad's load succeeded event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was loaded</param>
    /// <param name="adUnitID">Ad unit ID that ad was loaded</param>
    public override void LogInterstitialAdLoadedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines interstitial ad's show event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was showed</param>
    /// <param name="adUnitID">Ad unit ID that ad was showed</param>
    public override void LogInterstitialAdShownEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines interstitial ad's show event fails
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was shown</param>
    /// <param name="adUnitID">Ad unit ID that facing fail on showing</param>
    /// <param name="adFailReason">Fail reason</param>
    public override void LogInterstitialAdShowFailedEvent(string adPlatformID, string adUnitID, AdFailReason adFailReason)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, adFailReason);
    }

    /// <summary>
    /// Defines interstitial ad's click event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of clicked ad platform</param>
    /// <param name="adUnitID">AdUnitID of clicked ad</param>
    public override void LogInterstitialAdClickedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines interstitial ad's missed opportunity event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of show failed ad platform</param>
    /// <param name="adUnitID">AdUnitID of missed ad</param>
    public override void LogInterstitialMissedOpportunityEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines interstitial ad's impression event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of the ad platform</param>
    /// <param name="adUnitID">AdUnitID of the ad</param>
    /// <param name="adInfo">Ad info</param>
    public override void LogInterstitialAdImpressionEvent(string adPlatformID, string adUnitID, AdInfo adInfo)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, adInfo);
    }

    /// <summary>
    /// Defines rewarded ad's load request event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of mediation platform that requested</param>
    /// <param name="adUnitID">Ad unit ID that loading was requested</param>
    public override void LogRewardedAdLoadRequestedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines rewarded ad's load succeeded event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was loaded</param>
    /// <param name="adUnitID">Ad unit ID that ad was loaded</param>
    public override void LogRewardedAdLoadedEvent(string adPlatformID, string adUnitID)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID);
    }

    /// <summary>
    /// Defines rewarded ad's show event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was showed</param>
    /// <param name="adUnitID">Ad unit ID that ad was showed</param>
    public override void LogRewardedAdShownEvent(string adPlatformID, string adUnitID, string origin)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, origin);
    }

    /// <summary>
    /// Defines rewarded ad's show event fails
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that ad was showed</param>
    /// <param name="adUnitID">Ad unit ID that facing fail on showing</param>
    /// <param name="adFailReason">Fail reason</param>
    public override void LogRewardedAdShowFailedEvent(string adPlatformID, string adUnitID, string origin, AdFailReason adFailReason)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, origin, adFailReason);
    }

    /// <summary>
    /// Defines rewarded ad's reward earned event
    /// </summary>
    /// <param name="adPlatformID">Ad platform ID that reward earned</param>
    /// <param name="adUnitID">Ad unit ID that reward earned</param>
    public override void LogRewardedAdRewardEarnedEvent(string adPlatformID, string adUnitID, string origin)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, origin);
    }

    /// <summary>
    /// Defines rewarded ad's missed opportunity event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of show failed ad platform</param>
    /// <param name="adUnitID">AdUnitID of missed ad</param>
    public override void LogRewardedMissedOpportunityEvent(string adPlatformID, string adUnitID, string origin)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, origin);
    }

    /// <summary>
    /// Defines rewarded ad's impression event
    /// </summary>
    /// <param name="adPlatformID">Platform ID of the ad platform</param>
    /// <param name="adUnitID">AdUnitID of the ad</param>
    /// <param name="adInfo">Ad info</param>
    public override void LogRewardedAdImpressionEvent(string adPlatformID, string adUnitID, string origin, AdInfo adInfo)
    {
      AddMethodToCache(System.Reflection.MethodBase.GetCurrentMethod(), adPlatformID, adUnitID, origin, adInfo);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Method for cache data
    /// </summary>
    /// <param name="methodBase">Method that called</param>
    /// <param name="parameters">List of parameter</param>
    private void AddMethodToCache(System.Reflection.MethodBase methodBase, params object[] parameters)
    {
      requests ??= new List<CacheData>();
      // The oldest record makes room once the cache is full.
      if (requests.Count >= MaxRecordCount)
      {
        requests.RemoveAt(0);
      }

      requests.Add(new CacheData(methodBase.Name, parameters));
    }

    #endregion

    #region Inner Classes

    /// <summary>
    /// Cache data struct
    /// </summary>
    public struct CacheData
    {
      /// <summary>
      /// Constructor of struct
      /// </summary>
      public CacheData(string methodName, params object[] parameterValues)
      {
        // Calls are recorded by method name, so renaming an AnalyticsPlatformBase method breaks
        // the replay of entries cached under the old name.
        this.methodName = methodName;
        // With params, a call with no arguments yields an empty array rather than null; the array
        // is stored as given, not copied.
        this.parameterValues = parameterValues;
      }

      #region Member Variables

      /// <summary>
      /// Name of cached method
      /// </summary>
      public string methodName;

      /// <summary>
      /// Parameter values of cached method
      /// </summary>
      public object[] parameterValues;

      #endregion
    }

    #endregion
  }
}
