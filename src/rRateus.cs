/*
 * Holds references to the rRateus view's title and message texts and its rate and later buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class rRateus : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Button rateButton;
    public Button laterButton;
}
