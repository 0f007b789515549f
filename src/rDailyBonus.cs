/*
 * Holds references to the daily bonus view's title, day and reward texts and its claim button.
 */
using UnityEngine;
using UnityEngine.UI;

public class rDailyBonus : MonoBehaviour
{
    public Text titleText;
    public Text dayText;
    public Text rewardText;
    public Button claimButton;
}
