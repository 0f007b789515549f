// Stand-in for the hyper-casual plugin (alvezo.hypercausalplugin): its constants and controller.
// No network; SendFacebookEvent logs "HC Facebook event: <name> <values...>".
namespace alvezo.hypercausalplugin
{
    public static class HCConstants
    {
        public static string GAGameKey = "standin-game-key";
        public static string GASecretKey = "standin-secret-key";
        public static bool enableGameAnalytics = true;
    }

    public class HCController
    {
        private static readonly HCController _instance = new HCController();

        public static HCController Instance()
        {
            return _instance;
        }

        public void SendFacebookEvent(string eventName, string value1, string value2, string value3)
        {
            UnityEngine.Debug.Log(("HC Facebook event: " + eventName + " " + value1 + " " + value2 + " " + value3).TrimEnd());
        }
    }
}
