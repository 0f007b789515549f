/*
 * Each Show makes a new object that opens its own PremiumBoostItem dialog with the boost's icon,
 * multiplier and duration. The OK button and the view stack's close action both call Close, which
 * destroys the dialog once and clears viewRefs, so a second call does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "PremiumBoostItem": tells the player a multiplier has started, with its icon and duration.
/// </summary>
public class vPremiumBoostItemView
{
    private rPremiumBoostItem viewRefs;

    public static void Show(mPremiumBoost boost, Sprite icon)
    {
        vPremiumBoostItemView view = new vPremiumBoostItemView();
        view.Open(boost, icon);
    }

    private void Open(mPremiumBoost boost, Sprite icon)
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("PremiumBoostItem", GameState.GamePlay, Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rPremiumBoostItem>();
        viewRefs.boostIcon.sprite = icon;
        viewRefs.titleText.text = "Boost Activated!";
        viewRefs.multiplierText.text = "x" + boost.Multiplier;
        // The cast drops any fraction of Time, so 90.7 is shown as 90.
        viewRefs.timeText.text = Singleton<cUtils>.Instance.GetUITimeFormat((int)boost.Time).Trim();
        viewRefs.okButton.onClick.AddListener(Close);
    }

    private void Close()
    {
        if (viewRefs != null)
        {
            Object.Destroy(viewRefs.gameObject);
            viewRefs = null;
        }
    }
}

/// <summary>
/// Holds the dialog prefab's references, which Open fills in.
/// </summary>
public class rPremiumBoostItem : MonoBehaviour
{
    public Image boostIcon;
    public Text titleText;
    public Text multiplierText;
    public Text timeText;
    public Button okButton;
}
