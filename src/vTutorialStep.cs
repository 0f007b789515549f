/*
 * Open records the step, then creates a TutorialDialog (as a dialog) or a TutorialHint (full
 * screen) through the view stack. It fills the counter and the message from kStepMessages. The
 * same closeAction goes to the view stack and, only when showCloseButton is set, to the close
 * button. A hint without that button stays until the game calls Close. Close destroys the view
 * once and clears stepRefs, so a second call does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One tutorial step on screen: a dialog ("TutorialDialog") the player closes, or a hint
/// ("TutorialHint") that stays until the game removes it.
/// </summary>
public class vTutorialStep
{
    /// <summary>
    /// Index = step. Steps 1 to 7 are the first region's tutorial; step 8 announces the next crop.
    /// </summary>
    private static readonly string[] kStepMessages = new string[]
    {
        string.Empty,
        "Welcome to your farm! Let's grow some corn and earn coins.",
        "Tap the button to buy your first farm.",
        "Tap the farmer to harvest the crop.",
        "Tap the tractor to collect the harvest from the cart.",
        "Tap the van to deliver the harvest and earn coins.",
        "Upgrade your farm to harvest more.",
        "Well done! Keep upgrading and buying farms to grow your farm empire.",
        "You have enough coins to grow a new crop!",
    };

    private rTutorialStep stepRefs;
    private int step;

    /// <summary>
    /// The step currently shown, as last given to Open.
    /// </summary>
    public int Step
    {
        get { return step; }
    }

    public void Open(int step, bool isDialog, bool showCloseButton, Action closeAction)
    {
        this.step = step;
        string prefabName = isDialog ? "TutorialDialog" : "TutorialHint";
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView(prefabName, GameState.GamePlay, closeAction, isDialog ? ViewScreenType.Dialog : ViewScreenType.FullScreen, Layer.Top, false);
        stepRefs = viewObject.GetComponent<rTutorialStep>();
        // Steps up to 7 show a counter, so step 3 gives "Step 3/7". Step 8 and later show none.
        stepRefs.stepText.text = step <= 7 ? "Step " + step + "/7" : string.Empty;
        // A step past the end of the table gets an empty message instead of an index error.
        stepRefs.messageText.text = step < kStepMessages.Length ? kStepMessages[step] : string.Empty;
        stepRefs.closeButton.gameObject.SetActive(showCloseButton);
        if (showCloseButton)
        {
            // AddListener takes a UnityAction, so the Action is wrapped.
            stepRefs.closeButton.onClick.AddListener(new UnityEngine.Events.UnityAction(closeAction));
        }
    }

    public void Close()
    {
        if (stepRefs != null)
        {
            UnityEngine.Object.Destroy(stepRefs.gameObject);
            stepRefs = null;
        }
    }
}

public class rTutorialStep : MonoBehaviour
{
    public Text stepText;
    public Text messageText;
    public Button closeButton;
}
