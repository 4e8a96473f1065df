// Stand-in for UnityEngine.Analytics (the service is not available here): every custom event is kept for the host.
using System.Collections.Generic;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public sealed class SentEvent
        {
            public string name;
            public Dictionary<string, object> data;
        }

        // Every event sent, in order (the data copied at the time of sending).
        public static readonly List<SentEvent> sentEvents = new List<SentEvent>();

        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            sentEvents.Add(new SentEvent { name = customEventName, data = eventData == null ? new Dictionary<string, object>() : new Dictionary<string, object>(eventData) });
            return AnalyticsResult.Ok;
        }
    }
}
