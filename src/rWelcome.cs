/*
 * Holds references to the welcome view's title, offline time and offline earnings texts and its
 * collect button.
 */
using UnityEngine;
using UnityEngine.UI;

public class rWelcome : MonoBehaviour
{
    public Text titleText;
    public Text offlineTimeText;
    public Text offlineEarningsText;
    public Button collectButton;
}
