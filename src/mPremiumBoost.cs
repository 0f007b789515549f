/*
 * Describes a premium boost with an id, type, duration, multiplier, cost and count, implementing
 * IPremiumBoost. Constructors build one from defaults, from explicit values, as a copy of another
 * mPremiumBoost, or from any IPremiumBoost plus a new id.
 */
using System;

public class mPremiumBoost : IPremiumBoost
{
    #region Properties
    public int ID { get; set; }
    public BoostType Type { get; set; }
    public float Time { get; set; }
    public float Multiplier { get; set; }
    public float Cost { get; set; }
    public int Count { get; set;}
    #endregion
    #region Constructors
    public mPremiumBoost() {
        // A default boost starts with ID -1.
        ID = -1;
        Type = BoostType.EarningMultiplier;
        Time = 0f;
        Multiplier = 1f;
        Cost = 0f;
        Count = 1;
    }
    public mPremiumBoost(int id, BoostType type, float time, float multiplier, float cost, int count)
    {
        this.ID = id;
        this.Time = time;
        this.Type = type;
        this.Multiplier = multiplier;
        this.Cost = cost;
        this.Count = count;
    }
    public mPremiumBoost(mPremiumBoost boost){
        this.ID = boost.ID;
        this.Time = boost.Time;
        this.Multiplier = boost.Multiplier;
        this.Cost = boost.Cost;
        this.Type = boost.Type;
        this.Count = boost.Count;
    }
    public mPremiumBoost(int id, IPremiumBoost boost){
        // Unlike the copy constructor, this takes the id from the caller and sets the count to 1
        // instead of copying it.
        this.ID = id;
        this.Time = boost.Time;
        this.Multiplier = boost.Multiplier;
        this.Cost = boost.Cost;
        this.Type = boost.Type;
        this.Count = 1;
    }
    #endregion
}
