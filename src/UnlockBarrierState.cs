/// <summary>
/// Progress of an unlock barrier: inactive, active or complete.
/// </summary>
public enum UnlockBarrierState
{
    Inactive,
    Active,
    Complete
}
