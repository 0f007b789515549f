// Stand-in for Unity Analytics (UnityEngine.Analytics): no network; each event is logged as
// "Analytics event: <name> {key=value, ...}".
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }

    public static class Analytics
    {
        public static AnalyticsResult CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            string values = eventData == null ? string.Empty : string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value));
            Debug.Log("Analytics event: " + customEventName + " {" + values + "}");
            return AnalyticsResult.Ok;
        }
    }
}
