/*
 * Holds references to the video ad view's title, message and reward texts and its watch and close
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class rVideoAds : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Text rewardText;
    public Button watchButton;
    public Button closeButton;
}
