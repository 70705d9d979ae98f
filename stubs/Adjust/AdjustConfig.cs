// Stand-in for the Adjust SDK for Unity (com.adjust.sdk.AdjustConfig): the start-up settings, kept as given. The
// environment and log level enums are the game's own copies (Game/src/com/adjust/sdk), out of this assembly's sight,
// so they are kept as System.Enum.
using System;

namespace com.adjust.sdk
{
    public class AdjustConfig
    {
        internal string AppToken { get; }
        internal Enum Environment { get; }
        internal bool AllowSuppressLogLevel { get; }
        internal Enum LogLevel { get; private set; }
        internal bool EventBufferingEnabled { get; private set; }
        internal bool SendInBackground { get; private set; }
        internal Action<string> LogDelegate { get; private set; }
        internal string ExternalDeviceId { get; private set; }
        internal string UserId { get; private set; }
        internal bool LinkMeEnabled { get; private set; }
        internal bool CoppaCompliantEnabled { get; private set; }
        internal Action<AdjustAttribution> AttributionChangedDelegate { get; private set; }
        internal Action<AdjustSessionSuccess> SessionSuccessDelegate { get; private set; }
        internal Action<AdjustSessionFailure> SessionFailureDelegate { get; private set; }
        internal Action<AdjustEventSuccess> EventSuccessDelegate { get; private set; }
        internal Action<AdjustEventFailure> EventFailureDelegate { get; private set; }

        public AdjustConfig(string appToken, Enum environment, bool allowSuppressLogLevel)
        {
            AppToken = appToken;
            Environment = environment;
            AllowSuppressLogLevel = allowSuppressLogLevel;
        }

        public void setLogLevel(Enum logLevel) => LogLevel = logLevel;
        public void setEventBufferingEnabled(bool eventBufferingEnabled) => EventBufferingEnabled = eventBufferingEnabled;
        public void setSendInBackground(bool sendInBackground) => SendInBackground = sendInBackground;
        public void setLogDelegate(Action<string> logDelegate) => LogDelegate = logDelegate;
        public void setExternalDeviceId(string externalDeviceId) => ExternalDeviceId = externalDeviceId;
        public void setUserId(string userId) => UserId = userId;
        public void setLinkMeEnabled(bool linkMeEnabled) => LinkMeEnabled = linkMeEnabled;
        public void setCoppaCompliantEnabled(bool coppaCompliantEnabled) => CoppaCompliantEnabled = coppaCompliantEnabled;
        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate) => AttributionChangedDelegate = attributionChangedDelegate;
        public void setSessionSuccessDelegate(Action<AdjustSessionSuccess> sessionSuccessDelegate) => SessionSuccessDelegate = sessionSuccessDelegate;
        public void setSessionFailureDelegate(Action<AdjustSessionFailure> sessionFailureDelegate) => SessionFailureDelegate = sessionFailureDelegate;
        public void setEventSuccessDelegate(Action<AdjustEventSuccess> eventSuccessDelegate) => EventSuccessDelegate = eventSuccessDelegate;
        public void setEventFailureDelegate(Action<AdjustEventFailure> eventFailureDelegate) => EventFailureDelegate = eventFailureDelegate;
    }
}
