/*
 * Holds references to the new region tutorial's title and message texts and its map button.
 */
using UnityEngine;
using UnityEngine.UI;

public class rNewRegionTutorial : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Button mapButton;
}
