using System;

namespace Lanbenex.MarketingSDK.Core.AppTracking
{
  /// <summary>
  /// Contract every app-tracking adapter fulfils; the manager talks to platforms only through these
  /// members.
  /// </summary>
  public abstract class AppTrackingPlatformBase
  {
    #region Properties

    /// <summary>
    /// Only subclasses may set this, so outside code cannot mark a platform ready before it has
    /// done so itself.
    /// </summary>
    public bool IsInitialized { get; protected set; } = false;

    /// <summary>
    /// Null until AppTrackingManager assigns it; subclasses should not assume it is set before
    /// initialization.
    /// </summary>
    protected internal UnityEngine.MonoBehaviour MonoHandler { get; internal set; } = null;

    /// <summary>
    /// Null until AppTrackingManager assigns it, like MonoHandler.
    /// </summary>
    protected internal Settings Settings { get; internal set; } = null;

    #endregion

    #region API Methods

    /// <summary>
    /// Takes the current consent flag so a platform can start in the correct sharing mode.
    /// </summary>
    public abstract void Initialize(bool dataSharable);

    public abstract void DataSharableChanged(bool dataSharable);

    public abstract void TrackEvent(string eventKey);

    /// <summary>
    /// Receives the integer form of the conversion value, not the float exposed by the manager.
    /// </summary>
    public abstract void UpdateConversionValue(int conversionValue);

    /// <summary>
    /// The result arrives through the callback, so it may come later than the call returns.
    /// </summary>
    public abstract void ShowATTDialogOrGetStatus(Action<ATTStatus> callback);

    /// <summary>
    /// Synchronous counterpart of ShowATTDialogOrGetStatus; it never shows a dialog.
    /// </summary>
    public abstract ATTStatus GetATTStatus();

    #endregion
  }
}
