// Stand-in for the ProductManagementSDK (PMSServerController, PMSUserData; PMSEventName is the
// project's, in src/). No network; each call is logged with its non-empty, non-zero values, e.g.
// "PMS event: ButtonClickedAddFarm <message>", "PMS purchase event: iAPCancelled UserCancelled <productId>",
// "PMS tutorial mode: True".
using System.Linq;

namespace ProductManagementSDK
{
    public class PMSServerController
    {
        private static readonly PMSServerController _instance = new PMSServerController();

        public static PMSServerController SharedInstance()
        {
            return _instance;
        }

        public void SendEvent(PMSEventName eventName, string message, double value = 0, double secondValue = 0, string extra = "")
        {
            Log("PMS event:", eventName, message, value, secondValue, extra);
        }

        public void SendPurchaseEvent(PMSEventName eventName, string message, string productId, string currency, double price, double amount, double quantity, string extra)
        {
            Log("PMS purchase event:", eventName, message, productId, currency, price, amount, quantity, extra);
        }

        private static void Log(params object[] parts)
        {
            UnityEngine.Debug.Log(string.Join(" ", parts.Where(p => p != null && !"".Equals(p) && !0d.Equals(p))));
        }
    }

    public class PMSUserData
    {
        private static readonly PMSUserData _instance = new PMSUserData();

        public static PMSUserData sharedData()
        {
            return _instance;
        }

        public void setTutorialMode(bool tutorialMode)
        {
            UnityEngine.Debug.Log("PMS tutorial mode: " + tutorialMode);
        }
    }
}
