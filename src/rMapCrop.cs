/*
 * Holds references to one map crop entry's name, state and price texts and its select and unlock
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMapCrop : MonoBehaviour
{
    public Text nameText;
    public Text stateText;
    public Text priceText;
    public Button selectButton;
    public Button unlockButton;
}
