/*
 * Holds shared helpers as a singleton: large-number and duration formatting, Unix-second time
 * arithmetic, a half-second coroutine that raises a static once-per-second event, level-range cost
 * factor lookups, cached sprite loading from Resources, and a few UI and device helpers. Open must
 * run before the cost factor and most sprite methods, because it assigns the factor lists from
 * cEconomyReader and creates the sprite cache those methods read. Close stops the timer coroutine.
 * Sprites loaded by key stay in one dictionary for the life of that cache.
 */
using Stores;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


/// <summary>
/// Class that contains basic requirements.
/// </summary>
public class cUtils : Singleton<cUtils> {

    public delegate void GameTimer();

    /// <summary>
    /// Static, so subscribers outlive any one instance; ResetAllEvents is the way to drop them all.
    /// </summary>
    public static event GameTimer OnEverySecond;

    public static void ResetAllEvents() {
        OnEverySecond = null;
    }

    #region Variables

    /// <summary>
    /// Suffixes indexed by thousands group: index 0 (no suffix) for values under 1000, index 1 for
    /// thousands, and so on.
    /// </summary>
    List<string> _CurrencyNames;

    List<mCostFactors> _vehicleCostFactors;
    List<mCostFactors> _farmCostFactors;

    private Sprite _tractorLoad;
    private Sprite _tractorLoadingSpeed;
    private Sprite _tractorTotalTransportation;
    private Sprite _tractorSpeed;

    private Sprite _minivanLoadingSpeed;
    private Sprite _minivanLoadPerTransport;
    private Sprite _minivanTotalTransportation;
    private Sprite _minivanTransporterCount;

    private Sprite _farmerCount;
    private Sprite _farmerFarmingSpeed;
    private Sprite _farmerTotalExtraction;
    private Sprite _farmerWalkingSpeed;
    private Sprite _farmerCapacity;
    

    private Dictionary<string,Sprite> _spriteDictionary;

    private Coroutine _gameTimerRoutine;

    #endregion

    #region Setup

    public cUtils() {
        _CurrencyNames = new List<string>() { string.Empty, "K", "M", "B", "T", "aa", "ab", "ac", "ad", "ae", "af", "ag", "ah", "ai", "aj", "ak", "al", "am", "an", "ao", "ap", "aq", "ar", "as", "at", "au", "av", "aw", "ax", "ay", "az", "ba", "bb", "bc", "bd", "be", "bf", "bg", "bh", "bi", "bj", "bk", "bl", "bm", "bn", "bo", "bp", "bq", "br","bs","bt","bu","bv","bw","bx","by","bz"};
    }

    #endregion

    #region Open/Close

    /// <summary>
    /// Each call builds a fresh sprite dictionary, so earlier cached entries are dropped.
    /// </summary>
    public void Open() {
        _gameTimerRoutine = StartCoroutine(StartGameTimer());

        _vehicleCostFactors = cEconomyReader.Instance.TractorMinivanCostFactorList;
        _farmCostFactors = cEconomyReader.Instance.FarmCostFactorList;
        _spriteDictionary = new Dictionary<string, Sprite>();
    }

    public void Close() {
        if (_gameTimerRoutine != null) {
            StopCoroutine(_gameTimerRoutine);
            _gameTimerRoutine = null;
        }
    }

    #endregion

    #region Currency/Time In UI

    public string GetUICurrency(double value) {
        return GetUICurrency(value, false);    
    }

    /// <summary>
    /// Zero returns its plain string form and skips the division loop.
    /// </summary>
    public string GetUICurrency(double value,bool isCoin) {

        if (value == 0) {
            return value.ToString();
        }

        // Coins below the HUD limit show the whole grouped number
        if (value < kUtils.kMinHudCoinLimit && isCoin) {
            return value.ToString("N0");
        } 

        var convertedValue = value;
        var powerOfTen = 0;

        // Find the exact power of ten for the value
        while (convertedValue >= 1000) {
            convertedValue = convertedValue / 1000;
            powerOfTen = powerOfTen + 3;
        }

        // Format with at most two decimal places
        var finalValue = convertedValue.ToString("###.##");

        return finalValue + GetCurrencyName(powerOfTen);
    }

    public string GetCurrencyName(int powerOfTen) {

        // Integer division maps 0, 3, 6 to indices 0, 1, 2; past the end of the list the number is
        // returned with no suffix.
        var index = powerOfTen / 3;

        if (index < _CurrencyNames.Count) {
            return _CurrencyNames[index];
        }

        return string.Empty;
    }

    public int GetSystemTimeNow() {
        // Seconds since the Unix epoch in UTC, truncated to int.
        return (int)((DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
    }

    public int GetTimeDifference(int timeNow,int timeBefore) {
        return timeNow - timeBefore;
    }

    /// <summary>
    /// Positive while the given timestamp lies in the future, negative once it has passed.
    /// </summary>
    public int GetRemainingTime(int time) {

        return GetTimeDifference(time, GetSystemTimeNow());
    }

    public int GetTimeDifference(int timeBefore) {

        return GetTimeDifference(GetSystemTimeNow(), timeBefore);
    }

    public string GetUITimeFormat(float timeInSec) {
        return GetUITimeFormat((int)timeInSec);
    }

    /// <summary>
    /// At most two units are shown, taken from the largest nonzero ones. Example: 90061 gives days
    /// 1, hour 1, minute 1, sec 1, so days and hours fill both slots and the result is "1d 1h".
    /// Zero gives an empty string. When days is zero the first unit keeps a leading space.
    /// </summary>
    public string GetUITimeFormat(int timeInSec) {

        var sec = timeInSec % 60;
        var min = timeInSec / 60;
        var minute = min % 60;
        var hours = min / 60;
        var hour = hours % 24;
        var days = hours / 24;

        var time = string.Empty;
        var resolution = 0;

        // Anything over 30 whole days collapses to this fixed text.
        if (days > 30) {
            return "30+ d";
        }

        if (days > 0) {
            time = days + "d";
            resolution++;
        }

        if (hour > 0) {
            time = time + " " + hour + "h";
            resolution++;
        }

        // A zero unit does not use a slot, so 1 day, 0 hours and 5 minutes gives "1d 5m".
        if (minute > 0 && resolution < 2) {
            time = time + " " + minute + "m";
            resolution++;
        }

        if (sec > 0 && resolution < 2) {
            time = time + " " + sec + "s";
            resolution++;
        }

        return time;
    }

    /// <summary>
    /// Builds a colon-separated clock with zero padding. Days are dropped because only hours mod 24
    /// are used. Example: 3725 gives "01:02:05", and 125 gives "02:05" because the hour part is
    /// omitted when it is zero.
    /// </summary>
    public string GetShortUITimeFormat(int timeInSec) {

        var sec = timeInSec % 60;
        var min = timeInSec / 60;
        var minute = min % 60;
        var hours = min / 60;
        var hour = hours % 24;

        var time = string.Empty;

        //hours
        if (hour > 0) {

            if (hour < 10) {
                time += "0";
            }

            time = time + hour + ":";
        }

        //mins
        if (minute == 0) {
            time += "00";
        }
        else if(minute > 0) {

            if (minute < 10) {
                time += "0";
            }

            time += minute;
        }

        time += ":";

        //sec

        if (sec == 0) {
            time += "00";
        }
        else if (sec > 0) {

            if (sec < 10) {
                time += "0";
            }

            time += sec;
        }

        return time;
    }

    #endregion

    #region Event Base

    /// <summary>
    /// Each pass waits half a second and flips the flag, so the event fires on every second pass,
    /// once per second of scaled game time.
    /// </summary>
    IEnumerator StartGameTimer() {

        var isSecondComplete = false;

        while (true) {
            yield return new WaitForSeconds(0.5f);

            if (isSecondComplete) {
                if (OnEverySecond != null) {
                    OnEverySecond.Invoke();
                }
            }

            isSecondComplete = !isSecondComplete;
        }
    }

    #endregion



    #region Cost Factors

    /// <summary>
    /// Returns the first entry whose inclusive StartLevel to EndLevel range holds the level, or
    /// null when none does; list order decides overlaps.
    /// </summary>
    public mCostFactors GetCostFactor(int level) {
        for (int i = 0; i < _vehicleCostFactors.Count; i++) {

            if (_vehicleCostFactors[i].StartLevel <= level && _vehicleCostFactors[i].EndLevel >= level) {
                return _vehicleCostFactors[i];
            }
        }

        return null;
    }

    public mCostFactors GetFarmCostFactor(int level) {
        for (int i = 0; i < _farmCostFactors.Count; i++) {

            if (_farmCostFactors[i].StartLevel <= level && _farmCostFactors[i].EndLevel >= level) {
                return _farmCostFactors[i];
            }
        }

        return null;
    }

    #endregion

    #region Sprite Utils

    /// <summary>
    /// Loads on first request and caches the result under the key, including a null result when
    /// Resources finds nothing, so a missing asset is not retried.
    /// </summary>
    Sprite GetSprite(string key) {

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetNewsPaperSprite(string key) {

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetManagerSprite(ManagerRank rank) {

        // The enum's name, not its number, forms the key here.
        var key = "Manager_" + rank;

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetCropSprite(ContinentID continentID, RegionID regionID) {

        // Keyed by the numeric enum values, so e.g. continent 1 and region 2 load "Crop_1_2".
        var key = "Crop_" + (int)(continentID) + "_" + (int)(regionID);

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetCropSingleSprite(ContinentID continentID, RegionID regionID) {
        
        var key = "Crop_Single_" + (int)(continentID) + "_" + (int)(regionID);

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetCoinSprite() {
        // Uses the continent the player has selected at call time.
        return GetCoinSprite(cPlayer.Instance.CurrentSelectedContinentID);
    }

    public Sprite GetCoinSprite(ContinentID continentID) {

        var key = "Coin_" + (int)(continentID);

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetManagerBoostSprite(ManagerType managerType,ManagerBoostType boostType) {

        var key = "Boost_" + (int)(boostType);

        // Non-farmer managers use a separate "_1" variant of the working speed icon.
        if (managerType != ManagerType.Farmer && boostType == ManagerBoostType.WorkingSpeed) {
            key += "_1";
        }

        if (_spriteDictionary.ContainsKey(key)) {
            return _spriteDictionary[key];
        }
        else {
            var sprite = Resources.Load<Sprite>(key);
            _spriteDictionary.Add(key, sprite);
            return sprite;
        }
    }

    public Sprite GetSuperCashSprite() {
        return GetSprite("Gem");
    }

    public Sprite GetMissionIconSprite(MissionCategory category) {
        return GetMissionIconSprite((int)category);
    }

    public Sprite GetMissionIconSprite(int category) {
        return GetSprite("MissionIcon_" + category);
    }

    /// <summary>
    /// These icons are cached in dedicated fields instead of the dictionary and loaded on first
    /// request. A null field triggers another load, so a missing asset is retried on each call. Any
    /// manager type or property name not matched below returns null.
    /// </summary>
    public Sprite GetPropertySprite(ManagerType managerType,string propertyType) {

        if (managerType == ManagerType.Farmer) {

            // farmer stat sprite type
            if (propertyType == "farmerCount") {
                if (_farmerCount == null) {
                    _farmerCount = Resources.Load<Sprite>("farmerCount");
                }

                return _farmerCount;

            }
            else if (propertyType == "farmerFarmingSpeed") {

                if (_farmerFarmingSpeed == null) {
                    _farmerFarmingSpeed = Resources.Load<Sprite>("farmerFarmingSpeed");
                }

                return _farmerFarmingSpeed;

            }
            else if (propertyType == "farmerWalkingSpeed") {

                if (_farmerWalkingSpeed == null) {
                    _farmerWalkingSpeed = Resources.Load<Sprite>("farmerWalkingSpeed");
                }

                return _farmerWalkingSpeed;

            }
            else if (propertyType == "farmerTotalExtraction") {

                if (_farmerTotalExtraction == null) {
                    _farmerTotalExtraction = Resources.Load<Sprite>("farmerTotalExtraction");
                }

                return _farmerTotalExtraction;

            }
            else if (propertyType == "farmerCapacity") {

                if (_farmerCapacity == null) {
                    _farmerCapacity = Resources.Load<Sprite>("farmerCapacity");
                }

                return _farmerCapacity;

            }
        }
        else if (managerType == ManagerType.Tractor) {

            // tractor stat sprite type
            if (propertyType == "tractorLoad") {

                if (_tractorLoad == null) {
                    _tractorLoad = Resources.Load<Sprite>("tractorLoad");
                }

                return _tractorLoad;

            }
            else if (propertyType == "tractorSpeed") {

                if (_tractorSpeed == null) {
                    _tractorSpeed = Resources.Load<Sprite>("tractorSpeed");
                }

                return _tractorSpeed;

            }
            else if (propertyType == "tractorLoadingSpeed") {

                if (_tractorLoadingSpeed == null) {
                    _tractorLoadingSpeed = Resources.Load<Sprite>("tractorLoadingSpeed");
                }

                return _tractorLoadingSpeed;

            }
            else if (propertyType == "tractorTotalTransportation") {

                if (_tractorTotalTransportation == null) {
                    _tractorTotalTransportation = Resources.Load<Sprite>("tractorTotalTransportation");
                }

                return _tractorTotalTransportation;
            } 

        }
        else if (managerType == ManagerType.MiniVan) {

            // minivan stat sprite type
            if (propertyType == "minivanTransporterCount") {

                if (_minivanTransporterCount == null) {
                    _minivanTransporterCount = Resources.Load<Sprite>("minivanTransporterCount");
                }

                return _minivanTransporterCount;

            }
            else if (propertyType == "minivanLoadingSpeed") {

                if (_minivanLoadingSpeed == null) {
                    _minivanLoadingSpeed = Resources.Load<Sprite>("minivanLoadingSpeed");
                }

                return _minivanLoadingSpeed;

            }
            else if (propertyType == "minivanLoadPerTransport") {

                if (_minivanLoadPerTransport == null) {
                    _minivanLoadPerTransport = Resources.Load<Sprite>("minivanLoadPerTransport");
                }

                return _minivanLoadPerTransport;

            }
            else if (propertyType == "minivanTotalTransportation") {

                if (_minivanTotalTransportation == null) {
                    _minivanTotalTransportation = Resources.Load<Sprite>("minivanTotalTransportation");
                }

                return _minivanTotalTransportation;

            }
        }

        return null;
    }
    #endregion

    #region Common Utils

    /// <summary>
    /// Builds a mailto URL whose subject and body are already percent-encoded (%20 space, %3A
    /// colon, %0D%0A line break, %7C pipe), then swaps the underscore-delimited placeholders for
    /// app, device and account details.
    /// </summary>
    public void OpenFeedbackEmail() {

        string appName = Application.productName.Replace(" ", "%20");
        string version = "Version%3A%20" + Application.version;
        string platform = "Platform%3A%20" + Application.platform;

        string os = "OS%3A%20" + Application.platform + "%20(" + WWW.EscapeURL(SystemInfo.operatingSystem) + ")%20("+ WWW.EscapeURL(SystemInfo.deviceModel) +")";

        string did = "DID%3A%20" +  WWW.EscapeURL(SystemInfo.deviceUniqueIdentifier);

        var playfabID = cPlayfabServer.Instance.PlayfabID;

        // An empty ID means no server login, so a readable placeholder is sent instead.
        if(playfabID == string.Empty) {
            playfabID = "Not%20Connected";
        }

        string mail = "mailto:support%40idlefarm.example?subject=_AppName_%20Support&body=" +
        "%0D%0A%0D%0A%0D%0A%0D%0A" +
        "**********%0D%0A_Version_%20%7C%20_OS_%20%7C%20_Platform_%20%7C%20_DID_%20%7C%20_PlayfabID_";

        mail = mail.Replace("_AppName_", appName);
        mail = mail.Replace("_OS_", os);
        mail = mail.Replace("_Version_", version);
        mail = mail.Replace("_Platform_", platform);
        mail = mail.Replace("_DID_", did);
        mail = mail.Replace("_PlayfabID_", "Playfab%20ID%3A%20" + playfabID);

        Application.OpenURL(mail);
    }

    /// <summary>
    /// Charges one unit per started minute: 61 seconds gives 2, 60 gives 1.
    /// </summary>
    public double GetSuperCashAmount(int timeInSec) {

        if(timeInSec == 0) {
            return 0;
        }

        return Math.Ceiling(timeInSec / 60.0); //superCash for each minute
    }
    #endregion

    /// <summary>
    /// Expects hex digits without the leading "#", e.g. "FF0000" is parsed as "#FF0000".
    /// </summary>
    public static Color ConvertToRGBColor(string hexString) {

        Color color;

        ColorUtility.TryParseHtmlString("#" + hexString, out color);

        return color;
    }

    /// <summary>
    /// Works for any comparable type; e.g. Clamp(15, 0, 10) gives 10 and Clamp(-3, 0, 10) gives 0.
    /// </summary>
    public static T Clamp<T>(T val, T min, T max) where T : IComparable<T> {
        if (val.CompareTo(min) < 0) return min;
        else if (val.CompareTo(max) > 0) return max;
        else return val;
    }

    public static RectTransform ResetRectTranformOffset(Transform target) {
        return ResetRectTranformOffset(target.GetComponent<RectTransform>());
    }

    public static RectTransform ResetRectTranformOffset(GameObject target) {
        return ResetRectTranformOffset(target.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Zero offsets put every edge on its anchor, so the rect exactly fills the area its anchors
    /// span.
    /// </summary>
    public static RectTransform ResetRectTranformOffset(RectTransform target) {
        target.offsetMin = new Vector2(0, 0);
        target.offsetMax = new Vector2(0, 0);
        return target;
    }


    /// <summary>
    /// Instantiates the arrow prefab as a child of target. It is centred first and then raised by
    /// yPosition in anchored units, and its looping animation starts before it is returned.
    /// </summary>
    public static GameObject AddTutorialArrow(Transform target, float yPosition = 30) {

        GameObject arrow = GameObject.Instantiate(Resources.Load("TutorialArrow", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, target);

        RectTransform arrowRect = arrow.GetComponent<RectTransform>();

        arrowRect.localPosition = Vector3.zero;

        arrowRect.anchoredPosition = Vector2.up * yPosition;

        cAnimation.Instance.PlayTutorialArrowAnimation(arrowRect);

        return arrow;
    }

    public double GetSuperCashToUnlockFarm(double timeToUnlock,float multiplier) {
        // Grows sub-linearly with time. Example: 100 seconds with multiplier 1 gives 100^0.65 ≈
        // 19.95, times 0.65 ≈ 12.97, floored to 12.
        return Math.Floor(multiplier * 0.65 * Math.Pow(timeToUnlock, 0.65));
    }

    public bool IsNotchDevice() {
        // Substring match on the device model string, so any model containing one of these six
        // identifiers counts.
        if (SystemInfo.deviceModel.Contains("iPhone10,3") ||
                            SystemInfo.deviceModel.Contains("iPhone10,6") ||
                            SystemInfo.deviceModel.Contains("iPhone11,2") ||
                            SystemInfo.deviceModel.Contains("iPhone11,4") ||
                            SystemInfo.deviceModel.Contains("iPhone11,6") ||
                            SystemInfo.deviceModel.Contains("iPhone11,8")) {
            return true;
        }

        return false;
    }


}
