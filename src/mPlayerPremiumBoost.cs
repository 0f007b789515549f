/*
 * Stores a player's boost multiplier and end time, and computes the time left from the end time
 * and the current system time.
 */
using UnityEngine;

public class mPlayerPremiumBoost {
    #region Properties
    public int BoostMultiplier { get; set; }
    public int BoostEndTime { get; set; }
    
    public int BoostRemainingTime {
        get{
            int remaining = Singleton<cUtils>.Instance.GetTimeDifference(BoostEndTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
            // Past end times yield 0, never a negative count.
            return (remaining > 0) ? remaining : 0;
        }
    }
    #endregion
    #region Constructors
    public mPlayerPremiumBoost() {
        BoostMultiplier = 1;
    }
    public mPlayerPremiumBoost(int boostMultiplier, int boostEndTime) {
        this.BoostMultiplier = boostMultiplier;
        this.BoostEndTime = boostEndTime;
    }
    #endregion
}
