using Lanbenex.MarketingSDK.Core.Ads;
using System;
using UnityEngine;

namespace Lanbenex.MarketingSDK.Core.AppTracking
{
  /// <summary>
  /// Manager for app-tracking consent, ad view counts and the conversion value, built on
  /// ManagerBase and forwarding to an AppTrackingPlatformBase adapter.
  /// </summary>
  public class AppTrackingManager : ManagerBase
  {
    #region Constants

    /// <summary>
    /// Dummy platform class name
    /// </summary>
    private const string DummyPlatformTypeName = "Lanbenex.MarketingSDK.Dummy.AppTracking.DummyAppTrackingPlatform";

    /// <summary>
    /// Update timeout of conversion value in hour
    /// </summary>
    private const int ConversionValueUpdatableHourDuration = 24;

    /// <summary>
    /// Key string to store conversion value
    /// </summary>
    private const string ConversionValueDataKey = "MarketingSDK_ConversionValue";

    /// <summary>
    /// Key string to store shown banner count value
    /// </summary>
    private const string ShownBannerCountDataKey = "MarketingSDK_ShownBannerCount";

    /// <summary>
    /// Key string to store shown interstitial count value
    /// </summary>
    private const string ShownInterstitialCountDataKey = "MarketingSDK_ShownInterstitialCount";

    /// <summary>
    /// Key string to store shown rewarded count value
    /// </summary>
    private const string ShownRewardedCountDataKey = "MarketingSDK_ShownRewardedCount";

    #endregion

    #region Member Variables

    /// <summary>
    /// Instance of platform adapter
    /// </summary>
    private AppTrackingPlatformBase appTrackingPlatform = null;

    /// <summary>
    /// Interstitial click analytics event token
    /// </summary>
    private readonly string InterstitialClickEventToken = null;

    /// <summary>
    /// Interstitial impression analytics event token
    /// </summary>
    private readonly string InterstitialImpressionEventToken = null;

    /// <summary>
    /// Interstitial missed opportunity analytics event token
    /// </summary>
    private readonly string InterstitialMissedOpportunityEventToken = null;

    /// <summary>
    /// Rewarded impression analytics event token
    /// </summary>
    private readonly string RewardedImpressionEventToken = null;

    /// <summary>
    /// Rewarded missed opportunity analytics event token
    /// </summary>
    private readonly string RewardedMissedOpportunityEventToken = null;

    /// <summary>
    /// Banner impression analytics event token
    /// </summary>
    private readonly string BannerImpressionEventToken = null;

    /// <summary>
    /// Is the first session?
    /// </summary>
    private bool _isFirstSession = false;

    /// <summary>
    /// DateTime of first session
    /// </summary>
    private DateTime _firstSessionTime;

    #endregion

    #region Actions

    /// <summary>
    /// Actions that fired when conversion value updated
    /// </summary>
    public event Action OnConversionValueUpdated;

    #endregion

    #region Properties

    /// <summary>
    /// Conversion value as int value
    /// </summary>
    public int ConversionValueInt
    {
      get
      {
        return 0;
      }
    }

    /// <summary>
    /// Conversion value updatable or not
    /// </summary>
    private bool IsConversionValueUpdatable
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Conversion value as float value
    /// </summary>
    public float ConversionValue
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// Shown banner count
    /// </summary>
    public int ShownBannerCount
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// Shown interstitial count
    /// </summary>
    public int ShownInterstitialCount
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// Shown rewarded count
    /// </summary>
    public int ShownRewardedCount
    {
      get
      {
        return 0;
      }
      set
      {
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Receives the data-sharing consent flag, whether this is the first session, and when the
    /// first session started.
    /// </summary>
    public override void Initialize(bool dataSharable, bool isFirstSession, DateTime firstSessionTime)
    {
    }

    /// <summary>
    /// Called through ManagerBase when the user's data-sharing consent changes.
    /// </summary>
    protected override void OnDataSharableChanged(bool dataSharable)
    {
    }

    /// <summary>
    /// Attempts to get ATT status. Shows ATT dialog if not requested before.
    /// </summary>
    /// <param name="callback">Result callback</param>
    public void ShowATTDialogOrGetStatus(Action<ATTStatus> callback)
    {
    }

    /// <summary>
    /// Get ATT Status synchronous
    /// </summary>
    /// <returns>Status of ATT</returns>
    public ATTStatus GetATTStatus()
    {
      // The default of ATTStatus is its zero value, so callers get that status whenever no other
      // value is assigned.
      ATTStatus attStatus = default;
      return attStatus;
    }

    #region Ad Tracking

    #region Interstitial

    /// <summary>
    /// Track interstitial click event to platforms
    /// </summary>
    public void TrackInterstitialClickEvent()
    {
    }

    /// <summary>
    /// Track interstitial impression event to platforms and update conversion value
    /// </summary>
    public void TrackInterstitialImpressionEvent()
    {
    }

    /// <summary>
    /// Track interstitial missed opportunity event to platforms
    /// </summary>
    public void TrackInterstitialMissedOpportunityEvent()
    {
    }

    #endregion

    #region Rewarded

    /// <summary>
    /// Track rewarded impression event to platforms and update conversion value
    /// </summary>
    public void TrackRewardedImpressionEvent()
    {
    }

    /// <summary>
    /// Track rewarded missed opportunity event to platforms
    /// </summary>
    public void TrackRewardedMissedOpportunityEvent()
    {
    }

    #endregion

    #region Banner

    /// <summary>
    /// Track banner impression event to platforms and update conversion value
    /// </summary>
    public void TrackBannerImpressionEvent()
    {
    }

    #endregion

    #endregion

    #endregion

    #region Private Methods

    /// <summary>
    /// Updates conversion value for each ad impression
    /// </summary>
    /// <param name="shownCount">Shown ad count</param>
    /// <param name="factorsTable">Table that ad impression factors</param>
    private void UpdateConversionValueForImpression(int shownCount, float[] factorsTable)
    {
    }

    #endregion
  }
}
