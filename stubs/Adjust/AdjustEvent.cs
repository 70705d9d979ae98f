// Stand-in for the Adjust SDK for Unity (com.adjust.sdk): an event by its token, the attribution record and the
// session and event results the SDK reports back.
namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal string EventToken { get; }

        public AdjustEvent(string eventToken) => EventToken = eventToken;
    }

    public class AdjustAttribution
    {
        public string trackerToken, network, campaign, adgroup, creative, clickLabel, adid;
    }

    public class AdjustSessionSuccess
    {
        internal string Message;
        public string DebugReadableString() => $"Message: {Message}";
    }

    public class AdjustSessionFailure
    {
        internal string Message;
        public string DebugReadableString() => $"Message: {Message}";
    }

    public class AdjustEventSuccess
    {
        internal string Message, EventToken;
        public string DebugReadableString() => $"Message: {Message} EventToken: {EventToken}";
    }

    public class AdjustEventFailure
    {
        internal string Message, EventToken;
        public string DebugReadableString() => $"Message: {Message} EventToken: {EventToken}";
    }
}
