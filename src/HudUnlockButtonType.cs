/// <summary>
/// The HUD unlock buttons: farm overview, market and ads boost.
/// </summary>
public enum HudUnlockButtonType
{
    FarmOverview,
    Market,
    AdsBoost
}
