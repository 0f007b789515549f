/// <summary>
/// A manager boost's state: ready, boosting or waiting.
/// </summary>
public enum ManagerBoostState
{
    Ready,
    Boosting,
    Waiting
}
