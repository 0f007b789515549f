/*
 * Schedules Android local notifications through the Area730 plugin, each a timed reminder whose
 * text is built from player and economy state. CreateNotifications resets the ID counter and then
 * schedules fixed day 0, 1, 3 and 7 reminders plus a bridge-unlock reminder. Every scheduler
 * passes through CreateLocalNotification, which takes the next ID, and CreateAndroidNotification,
 * which turns the delay from seconds into milliseconds. Open removes every scheduled and shown
 * notification. The unlock reminders estimate when held coins plus idle earnings reach a cost, and
 * schedule nothing when that cost can't be reached.
 */
using UnityEngine;
using Area730.Notifications;

public class cLocalNotification : Singleton<cLocalNotification>
{
    /// <summary>
    /// Batch ID counter: reset to 0 by CreateNotifications and raised before each schedule, so one
    /// batch gets IDs 1, 2, 3 and so on, and the next batch reuses them.
    /// </summary>
    int notificationID;

    public void Open()
    {
        // Cancels the pending notifications and clears any already shown.
        CancelNotifications();
    }

    public void Close()
    {
        
    }

    public void CreateNotifications()
    {
        // Reset first, so the day 0 reminder takes ID 1.
        notificationID = 0;
        CreateDay0Notification();
        CreateDay1Notification();
        CreateDay3Notification();
        CreateDay7Notification();
        CreateBridgeUnlockNotification();
    }

    public void CancelNotifications()
    {
        AndroidNotifications.cancelAll();
        AndroidNotifications.clearAll();
    }

    public void RegisterNotifications()
    {

    }

    void CreateDay0Notification()
    {
        // 14400 s is 4 hours. Shown coins are the idle rate times the delay, e.g. a rate of 2
        // gives 2 × 14400 = 28800, formatted by GetUICurrency.
        float delay = 14400.0f;
        string title = Application.productName;
        double cash = Singleton<cPlayer>.Instance.GetIdleCash();
        string coins = Singleton<cUtils>.Instance.GetUICurrency(cash * delay);
        string message = string.Format("Howdy! Come spend your ${0}", coins);

        CreateLocalNotification(title, message, delay);
    }

    void CreateDay1Notification()
    {
        // 86400 s is one day, so a rate of 2 shows 172800 coins.
        float delay = 86400.0f;
        string title = Application.productName;
        double cash = Singleton<cPlayer>.Instance.GetIdleCash();
        string coins = Singleton<cUtils>.Instance.GetUICurrency(cash * delay);
        string message = string.Format("Your farmers have been hard at work! come collect your ${0}", coins);

        CreateLocalNotification(title, message, delay);
    }

    void CreateDay3Notification()
    {
        // 259200 s is 3 days.
        float delay = 259200.0f;
        string title = Application.productName;
        string message = "Hey Boss! It’s getting lonely in here!";

        CreateLocalNotification(title, message, delay);
    }

    void CreateDay7Notification()
    {
        // 604800 s is 7 days.
        float delay = 604800.0f;
        string title = Application.productName;
        string message = "Howdy Boss! We’ve been missing you!";

        CreateLocalNotification(title, message, delay);
    }
    
    void CreateBridgeUnlockNotification()
    {
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();

        // A zero or negative UnlockTime schedules nothing; otherwise the delay is the time left
        // until it.
        if (barrierUnlock.UnlockTime <= 0)
            return;

        float unlockTime = Singleton<cUtils>.Instance.GetRemainingTime(barrierUnlock.UnlockTime);
        string title = Application.productName;
        string message = "Bridge is ready to unlock!";

        CreateLocalNotification(title, message, unlockTime);
    }

    void CreateDailyBonusNotification()
    {
        float readyTime = Singleton<cUtils>.Instance.GetRemainingTime(Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime);
        string title = "Daily Gift";
        string message = "Your daily gift is ready! Claim your reward now!";

        // Clamped to at least 30 s, so a gift that is already ready still fires a short moment
        // later.
        CreateLocalNotification(title, message, Mathf.Max(readyTime, 30.0f));
    }

    void CreateRegionUnlockNotification()
    {
        mRegionUnlockInfo regionUnlockInfo = Singleton<cPlayer>.Instance.GetNextRegionUnlockInfo(Singleton<cPlayer>.Instance.CurrentSelectedContinentID);

        if (regionUnlockInfo == null)
            return;

        // The cost is the first entry in RegionPrestigeList.
        double regionUnlockCost = regionUnlockInfo.RegionPrestigeList[0].UnlockCost;
        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(regionUnlockInfo.ContinentID, regionUnlockInfo.RegionID);
        double maxCoins = GetMaxCoins(regionUnlockInfo.ContinentID, regionUnlockInfo.RegionID);

        // A positive idle rate keeps the division below finite, and the cost must fit within held
        // coins plus capped offline earnings.
        if (idleCash > 0 && maxCoins >= regionUnlockCost)
        {
            // Seconds until the idle rate covers what the coins held lack, e.g. (1000 - 0) / 5 per
            // second = 200 s.
            float time = (float)((regionUnlockCost - Singleton<cPlayer>.Instance.GetTotalCoins(regionUnlockInfo.ContinentID)) / idleCash);
            string title = "New Crop is available!";
            string message = string.Format("We have enough money to Unlock {0}.", regionUnlockInfo.RegionName);

            CreateLocalNotification(title, message, time);
        }      
    }

    void CreateNextPatchUnlockNotification()
    {
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();     
        int nextFarmNo = Singleton<cPlayer>.Instance.GetPlayerFarms().Count + 1;
        double unlockCost = 0;       
        double barrierCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(nextFarmNo);

        // The bridge cost is used only while it is positive, the barrier is still locked and
        // UnlockTime is above -1; otherwise the next farm's cost is used, where the next farm
        // number is the owned count plus one.
        if (barrierCost > 0 && !barrierUnlock.IsUnlocked && barrierUnlock.UnlockTime > -1)
            unlockCost = barrierCost;
        else
            unlockCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(nextFarmNo);

        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash();
        double maxCoins = GetMaxCoins();

        if (idleCash > 0 && maxCoins >= unlockCost)
        {
            // E.g. cost 5000, held 1000, rate 20 gives (5000 - 1000) / 20 = 200 s.
            float time = (float)((unlockCost - Singleton<cPlayer>.Instance.GetTotalCoins()) / idleCash);
            // The label follows the cost chosen above.
            string unlockType = barrierCost > 0 && !barrierUnlock.IsUnlocked && barrierUnlock.UnlockTime > -1 ? "Bridge Unlock" : "New Farm";
            string title = string.Format("{0} is available!", unlockType);
            string message = string.Format("We have enough money for {0}.", unlockType);
            
            CreateLocalNotification(title, message, time);
        }
    }

    double GetMaxCoins()
    {
        // Uses the currently selected continent and region.
        return GetMaxCoins(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }

    double GetMaxCoins(ContinentID continentID, RegionID regionID)
    {
        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(continentID, regionID);
        // Max reachable coins are the continent's held coins plus kMaxOfflineTime times the
        // region's idle rate.
        double maxOfflineCash = kGame.kMaxOfflineTime * idleCash; // 3 day max        

        return Singleton<cPlayer>.Instance.GetTotalCoins(continentID) + maxOfflineCash;
    }

    void CreateLocalNotification(string title, string message, float seconds)
    {
        // Raised before use, so IDs start at 1 after a reset.
        notificationID++;
        CreateAndroidNotification(notificationID, title, message, seconds);
    }

    void CreateAndroidNotification(int id, string title, string msg, double seconds)
    {
        NotificationBuilder notificationBuilder = new NotificationBuilder(id, title, msg);

        // Delay is in milliseconds and truncated to long, e.g. 14400 s becomes 14400000; the
        // notification fires once, alerts once and dismisses itself when tapped.
        notificationBuilder.
        setTicker(msg).
        setDefaults(0x2 | 0x1).
        setAlertOnlyOnce(true).
        setDelay((long)(seconds * 1000)).
        setRepeating(false).
        setAutoCancel(true).
        setColor("#FFFFFF00").
        setSmallIcon(kLocalNotification.SmallIconName).
        setLargeIcon(kLocalNotification.LargeIconName);

        // The builder is built and handed to the plugin scheduler.
        AndroidNotifications.scheduleNotification(notificationBuilder.build());
    }
}
