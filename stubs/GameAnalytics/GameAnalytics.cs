// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): no network; each call is logged, e.g.
// "GameAnalytics design event: AddFarm2Corn", "GameAnalytics resource event: Sink Gems 10 <type> <id>".
namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Source = 1,
        Sink = 2
    }

    public static class GameAnalytics
    {
        public static void InitializeWithKeys(string gameKey, string secretKey)
        {
            UnityEngine.Debug.Log("GameAnalytics initialized");
        }

        public static void NewDesignEvent(string eventName)
        {
            UnityEngine.Debug.Log("GameAnalytics design event: " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            UnityEngine.Debug.Log("GameAnalytics design event: " + eventName + " " + eventValue);
        }

        public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
        {
            UnityEngine.Debug.Log("GameAnalytics resource event: " + flowType + " " + currency + " " + amount + " " + itemType + " " + itemId);
        }
    }
}
