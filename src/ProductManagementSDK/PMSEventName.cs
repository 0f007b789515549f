/*
 * Defines named event identifiers, each tied to an explicit integer from 1 to 80 with no gaps or
 * repeats, so an event can be handled as a typed value, an integer, or its member name.
 */
namespace ProductManagementSDK
{
    /// <summary>
    /// Each member sets its own number, so reordering lines keeps existing values. A new member
    /// needs the next unused number, currently 81.
    /// </summary>
    public enum PMSEventName
    {
        /// <summary>
        /// Numbering starts at 1, so default(PMSEventName) is 0, which matches no member and fails
        /// Enum.IsDefined.
        /// </summary>
        AppOpen = 1,
        /// <summary>
        /// Casing varies as written. ToString returns these exact names, and Enum.Parse without
        /// ignoreCase matches only the exact spelling, so a rename changes the string form.
        /// </summary>
        login = 2,
        tutorialStart = 3,
        adLoaded = 4,
        ButtonClickedAddFarm = 5,
        TapFarmer = 6,
        TapCollector = 7,
        TapShipping = 8,
        UIOpenFarmUpgrade = 9,
        UICloseFarmUpgrade = 10,
        UIOpenCollectorUpgrade = 11,
        UICloseCollectorUpgrade = 12,
        UIOpenShippingUpgrade = 13,
        UICloseShippingUpgrade = 14,
        tutorialComplete = 15,
        hudManagersAvailable = 16,
        hudFarmOverviewAvailable = 17,
        UIOpenSettings = 18,
        UIClosedSettings = 19,
        ButtonClickedFarmUpgrade = 20,
        TapStork = 21,
        UIOpenFarmManager = 22,
        UIClosedFarmManager = 23,
        ButtonClickedHireManager = 24,
        ButtonClickedUnassign = 25,
        ButtonClickedAssign = 26,
        UIOpenShippingManager = 27,
        UIClosedShippingManager = 28,
        UIOpenCollectionManager = 29,
        UIClosedCollectionManager = 30,
        boostExpiredCollector = 31,
        boostExpiredFarmer = 32,
        boostExpiredShipping = 33,
        ButtonClickedBoostActivatedCollector = 34,
        ButtonClickedBoostActivatedFarmer = 35,
        ButtonClickedBoostActivatedShipping = 36,
        newFarmAvailable = 37,
        UIOpenWelcomeBack = 38,
        ButtonClickedCollect = 39,
        collectionComplete = 40,
        UIOpenFarmOverview = 41,
        UIClosedFarmOverview = 42,
        ButtonClickedActivateAll = 43,
        hudMarketAvailable = 44,
        hudInventoryAvailable = 45,
        UIOpenRateApp = 46, 
        ButtonClickedFiveStraws = 47,
        ButtonClickedNoStraws = 48,
        hudLimitedOfferAvailable = 49,
        UIOpenedLimitedOffer = 50,
        iAPClicked = 51,
        iAPCancelled = 52,
        iAPPurchased = 53,
        UIClosedLimitedOffer = 54,
        hudSpinAvailable = 55,
        UIOpenedSpin = 56,
        ButtonClickedSpin = 57,
        UIClosedSpin = 58,
        UIOpenNotEnoughCoins = 59,
        UIOpenNotEnoughGems = 60,
        UIClosedNotEnoughCoins = 61,
        hudMapAvailable = 62,
        UIOpenMap = 63,
        UIClosedMap = 64,
        UIOpenPrestigeList = 65,
        UIClosedPrestigeList = 66,
        UIOpenPrestige = 67,
        UIClosedPrestige = 68,
        hudGemsAvailable = 69,
        hudWatchAdAvailable = 70,
        UIOpenInventory = 71,
        UIClosedInventory = 72,
        UIOpenMarket = 73,
        UIClosedMarket = 74,
        AdRewarded = 75,
        AdFailed = 76,
        AdSkipped = 77,
        AdShow = 78,
        logout = 79,
        /// <summary>
        /// This is the highest value. A cast such as (PMSEventName)81 still runs and yields an
        /// unnamed value whose ToString is "81".
        /// </summary>
        hudIncomeRateAvailable = 80
    }
}
