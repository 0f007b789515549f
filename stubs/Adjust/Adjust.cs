// Stand-in for the Adjust SDK (com.adjust.sdk): no network; trackEvent logs "Adjust event: <token>".
namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        internal string eventToken;

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }
    }

    public class Adjust
    {
        public static void trackEvent(AdjustEvent adjustEvent)
        {
            UnityEngine.Debug.Log("Adjust event: " + adjustEvent.eventToken);
        }
    }
}
