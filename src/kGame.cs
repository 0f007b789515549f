/*
 * Holds game-wide limits, rewards, colors and UI tuning values, shared through static members.
 */
using UnityEngine;

public class kGame
{
	#region Constant Variables
	public const int kMaxTractorLevel = 2000;
	public const int kTractorNextBoostLevelReward = 15;

	public const int kMaxMiniVanLevel = 2000;
	public const int kMiniVanNextBoostLevelReward = 15;

	/// <summary>
	/// Level cap used by cFarm to clamp level numbers and to end upgrade loops.
	/// </summary>
	public const int kMaxFarmLevel = 800;
	/// <summary>
	/// Super cash paid for each farm boost level crossed in an upgrade.
	/// </summary>
	public const int kfarmNextBoostLevelReward = 2;

	public const int kPrestigeSuperCashReward = 200;
	public const int kMaxPrestigeCount = 3;

	/// <summary>
	/// Farm number cap used by cFarm to clamp farm numbers.
	/// </summary>
	public const int kMaxFarmCount = 30;
	/// <summary>
	/// Caps the offline seconds in cGame.GetOfflineTime.
	/// </summary>
	public const int kMaxOfflineTime = 259200;//(1 * 3 * 24 * 60 * 60);

	public static readonly bool kLiveBuild = true;
	/// <summary>
	/// Colors given as hex strings are built through cUtils.ConvertToRGBColor during kGame's static
	/// initialization.
	/// </summary>
	public static readonly Color kBGYellowColor = cUtils.ConvertToRGBColor ("E8C42CFF");
	/// <summary>
	/// Components are divided by 255f so the division is done in floats; with an integer 255 they
	/// would truncate to 0.
	/// </summary>
	public static readonly Color kBGBlueColor = new Color(96/255f, 200/255f, 1f, 255/255f);
    public static readonly Color kBGGreenColor = cUtils.ConvertToRGBColor ("87CC84FF");
	public static readonly Color kBGGreyColor = new Color(0.1f, 0.1f, 0.1f, 153/255f);
	public static readonly Color kBGBlackColor = new Color(0/255f, 0/255f, 0/255f, 153/255f);
	public static readonly Color kGreenBtnColor = new Color(63/255f, 134/255f, 53/255f, 255/255f);
	public static readonly Color kRedBtnColor = new Color(234/255f, 82/255f, 70/255f, 255/255f);
	public static readonly Color kTextGoldColor = new Color(255/255f, 191/255f, 11/255f, 255f/255f);
	public static readonly Color kTextBrownColor = new Color(165/255f, 133/255f, 86/255f, 255f/255f);
	public static readonly Color kTextCyanColor = new Color(195/255f, 235/255f, 235/255f, 255f/255f);
	public static readonly Color kTextRedColor = cUtils.ConvertToRGBColor ("AB0D1AFF");
	/// <summary>
	/// Has the same components as kGreenBtnColor.
	/// </summary>
	public static readonly Color kTextGreenColor = new Color(63/255f, 134/255f, 53/255f, 255/255f);
	public static readonly Color kTextGreyColor = new Color(91/255f, 91/255f, 91/255f, 255/255f);
	public static readonly Color kTextMultiplierTextGreyColor = new Color(117/255f, 110/255f, 98/255f, 255/255f);
	public static readonly Color kTextMultiplierTextWhiteColor = new Color(255/255f, 248/255f, 231/255f, 255/255f);
	/// <summary>
	/// Not readonly, and built from the app identifier during static initialization.
	/// </summary>
	public static string kRateUsURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;

	public static readonly Color kExectiveManagerGlowColor = cUtils.ConvertToRGBColor("3DFFF9FF");
	public static readonly Color kSeniorManagerGlowColor = cUtils.ConvertToRGBColor("FFF48FFF");
	public static readonly Color kJuniorManagerGlowColor = cUtils.ConvertToRGBColor("FFFB93FF");

	public const string kSceneName = "GamePlayScene";

	public const float kGameplayRegionScrollOffset = 0.028571429f;
	public const float kGameplayBridgeScrollOffset = 0.16666667f;
	public const float kMinGameplayScrollableValue = 0.114285715f;
	public const float kMinGameplayButtonValue = 0.01f;
	public const float kMinTweenTime = 0.033333335f;
	public const int kBarrierAdCooldownTime = 300;
	#endregion
}
