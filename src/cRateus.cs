/*
 * Keeps at most one rate-us dialog, and Open does nothing while one is shown. Rate marks the
 * prompt complete, sends its event, opens the store URL and closes the dialog. Later raises the
 * saved show count, sends its event and closes the dialog. The view wires both buttons to the
 * controller and registers the controller's Close with the view stack.
 */
using UnityEngine;
using ProductManagementSDK;

/// <summary>
/// The rate-us dialog cGameplay opens on farms 3, 13 and 23. Rating opens the store page and ends
/// it for good; "later" counts the showing (cGameplay shows it at most 5 times).
/// </summary>
public class cRateus : Singleton<cRateus>
{
    #region Private Fields
    private vRateus _rateusView;
    #endregion

    #region Public Methods
    public void Open()
    {
        // This early return also keeps a second UIOpenRateApp event from being sent while the
        // dialog is up.
        if (_rateusView != null)
        {
            return;
        }

        _rateusView = new vRateus();
        _rateusView.Open();

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenRateApp, string.Empty);
    }

    public void Close()
    {
        if (_rateusView == null)
        {
            return;
        }

        // The field is emptied before the view is destroyed, so any Close that runs during or
        // after this returns at once.
        vRateus rateusView = _rateusView;
        _rateusView = null;
        rateusView.Close();
    }

    public void RateButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        Singleton<cMasterPrefs>.Instance.IsRateUsComplete = true;
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedFiveStraws, string.Empty);
        Application.OpenURL(kGame.kRateUsURL);
        Close();
    }

    public void LaterButtonClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        // Only this button raises the count, so a dialog closed by PeekAllViews through Close
        // counts no showing.
        Singleton<cMasterPrefs>.Instance.CurrentRateUsShowCount++;
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedNoStraws, string.Empty);
        Close();
    }
    #endregion
}

public class vRateus
{
    private rRateus viewRefs;

    public void Open()
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("RateUs", GameState.GamePlay, Singleton<cRateus>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rRateus>();

        // The title is built from the application's product name.
        viewRefs.titleText.text = "Enjoying " + Application.productName + "?";
        viewRefs.messageText.text = "Please rate us 5 stars!";

        viewRefs.rateButton.onClick.AddListener(Singleton<cRateus>.Instance.RateButtonClicked);
        viewRefs.laterButton.onClick.AddListener(Singleton<cRateus>.Instance.LaterButtonClicked);
    }

    public void Close()
    {
        if (viewRefs == null)
        {
            return;
        }

        Object.Destroy(viewRefs.gameObject);
        viewRefs = null;
    }
}
