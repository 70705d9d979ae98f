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
    private readonly string InterstitialClickEventToken = MarketingSDK.Settings.SDKConfigs.AdjustInterstitialClickEvent;

    /// <summary>
    /// Interstitial impression analytics event token
    /// </summary>
    private readonly string InterstitialImpressionEventToken = MarketingSDK.Settings.SDKConfigs.AdjustInterstitialImpressionEvent;

    /// <summary>
    /// Interstitial missed opportunity analytics event token
    /// </summary>
    private readonly string InterstitialMissedOpportunityEventToken = MarketingSDK.Settings.SDKConfigs.AdjustInterstitialMissedOpportunityEvent;

    /// <summary>
    /// Rewarded impression analytics event token
    /// </summary>
    private readonly string RewardedImpressionEventToken = MarketingSDK.Settings.SDKConfigs.AdjustRewardedImpressionEvent;

    /// <summary>
    /// Rewarded missed opportunity analytics event token
    /// </summary>
    private readonly string RewardedMissedOpportunityEventToken = MarketingSDK.Settings.SDKConfigs.AdjustRewardedMissedOpportunityEvent;

    /// <summary>
    /// Banner impression analytics event token
    /// </summary>
    private readonly string BannerImpressionEventToken = MarketingSDK.Settings.SDKConfigs.AdjustBannerImpressionEvent;

    /// <summary>
    /// Is the first session?
    /// </summary>
    private bool _isFirstSession = false;

    /// <summary>
    /// DateTime of first session
    /// </summary>
    private DateTime _firstSessionTime;

    private bool _isInitLogicRequested = false;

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
        return Mathf.FloorToInt(ConversionValue);
      }
    }

    /// <summary>
    /// Conversion value updatable or not
    /// </summary>
    private bool IsConversionValueUpdatable
    {
      get
      {
        return (DateTime.UtcNow - _firstSessionTime.ToUniversalTime()).TotalHours < ConversionValueUpdatableHourDuration;
      }
    }

    /// <summary>
    /// Conversion value as float value
    /// </summary>
    public float ConversionValue
    {
      get
      {
        return PlayerPrefs.GetFloat(ConversionValueDataKey, 0f);
      }
      set
      {
        PlayerPrefs.SetFloat(ConversionValueDataKey, value);
        appTrackingPlatform.UpdateConversionValue(ConversionValueInt);
        OnConversionValueUpdated?.Invoke();
      }
    }

    /// <summary>
    /// Shown banner count
    /// </summary>
    public int ShownBannerCount
    {
      get
      {
        return PlayerPrefs.GetInt(ShownBannerCountDataKey, 0);
      }
      set
      {
        PlayerPrefs.SetInt(ShownBannerCountDataKey, value);
      }
    }

    /// <summary>
    /// Shown interstitial count
    /// </summary>
    public int ShownInterstitialCount
    {
      get
      {
        return PlayerPrefs.GetInt(ShownInterstitialCountDataKey, 0);
      }
      set
      {
        PlayerPrefs.SetInt(ShownInterstitialCountDataKey, value);
      }
    }

    /// <summary>
    /// Shown rewarded count
    /// </summary>
    public int ShownRewardedCount
    {
      get
      {
        return PlayerPrefs.GetInt(ShownRewardedCountDataKey, 0);
      }
      set
      {
        PlayerPrefs.SetInt(ShownRewardedCountDataKey, value);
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
      _isFirstSession = isFirstSession;
      _firstSessionTime = firstSessionTime;
      string typeName = string.IsNullOrEmpty(servicesSettings.appTrackingPlatformTypeName)
        ? DummyPlatformTypeName
        : servicesSettings.appTrackingPlatformTypeName;
      appTrackingPlatform = (AppTrackingPlatformBase)Activator.CreateInstance(GetPlatformType(typeName));
      appTrackingPlatform.MonoHandler = this;
      appTrackingPlatform.Settings = MarketingSDK.Settings;
      DataSharableUtility.AddListener(OnDataSharableChanged);
      if (_isInitLogicRequested)
      {
        InitLogic();
      }
    }

    /// <summary>
    /// Starts the tracking platform once consent and the tracking dialog are settled, so it starts with the data
    /// sharing they allow; asked for before this manager is initialized, it starts then.
    /// </summary>
    public void InitLogic()
    {
      _isInitLogicRequested = true;
      appTrackingPlatform?.Initialize(DataSharableUtility.IsDataSharable);
    }

    /// <summary>
    /// Called through ManagerBase when the user's data-sharing consent changes.
    /// </summary>
    protected override void OnDataSharableChanged(bool dataSharable)
    {
      appTrackingPlatform.DataSharableChanged(dataSharable);
    }

    /// <summary>
    /// Attempts to get ATT status. Shows ATT dialog if not requested before.
    /// </summary>
    /// <param name="callback">Result callback</param>
    public void ShowATTDialogOrGetStatus(Action<ATTStatus> callback)
    {
      appTrackingPlatform.ShowATTDialogOrGetStatus(callback);
    }

    /// <summary>
    /// Get ATT Status synchronous
    /// </summary>
    /// <returns>Status of ATT</returns>
    public ATTStatus GetATTStatus()
    {
      return appTrackingPlatform.GetATTStatus();
    }

    #region Ad Tracking

    #region Interstitial

    /// <summary>
    /// Track interstitial click event to platforms
    /// </summary>
    public void TrackInterstitialClickEvent()
    {
      appTrackingPlatform.TrackEvent(InterstitialClickEventToken);
    }

    /// <summary>
    /// Track interstitial impression event to platforms and update conversion value
    /// </summary>
    public void TrackInterstitialImpressionEvent()
    {
      ShownInterstitialCount++;
      appTrackingPlatform.TrackEvent(InterstitialImpressionEventToken);
      UpdateConversionValueForImpression(ShownInterstitialCount, MarketingSDKRemoteConfigs.InterstitialConversionValueFactors);
    }

    /// <summary>
    /// Track interstitial missed opportunity event to platforms
    /// </summary>
    public void TrackInterstitialMissedOpportunityEvent()
    {
      appTrackingPlatform.TrackEvent(InterstitialMissedOpportunityEventToken);
    }

    #endregion

    #region Rewarded

    /// <summary>
    /// Track rewarded impression event to platforms and update conversion value
    /// </summary>
    public void TrackRewardedImpressionEvent()
    {
      ShownRewardedCount++;
      appTrackingPlatform.TrackEvent(RewardedImpressionEventToken);
      UpdateConversionValueForImpression(ShownRewardedCount, MarketingSDKRemoteConfigs.RewardedConversionValueFactors);
    }

    /// <summary>
    /// Track rewarded missed opportunity event to platforms
    /// </summary>
    public void TrackRewardedMissedOpportunityEvent()
    {
      appTrackingPlatform.TrackEvent(RewardedMissedOpportunityEventToken);
    }

    #endregion

    #region Banner

    /// <summary>
    /// Track banner impression event to platforms and update conversion value
    /// </summary>
    public void TrackBannerImpressionEvent()
    {
      ShownBannerCount++;
      appTrackingPlatform.TrackEvent(BannerImpressionEventToken);
      UpdateConversionValueForImpression(ShownBannerCount, MarketingSDKRemoteConfigs.BannerConversionValueFactors);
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
      // The n-th impression adds the n-th factor, the last factor for every one beyond the table, and nothing
      // once the first day after the first session is over.
      if (!IsConversionValueUpdatable || factorsTable == null || factorsTable.Length == 0)
      {
        return;
      }

      ConversionValue += factorsTable[Mathf.Min(shownCount, factorsTable.Length) - 1];
    }

    #endregion
  }
}
