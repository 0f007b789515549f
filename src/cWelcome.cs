using UnityEngine;
using ProductManagementSDK;

/// <summary>
/// Welcome back: shows what the farms of the selected crop earned while the player was away
/// (cGame.GetOfflineGeneration) and pays exactly that on collect.
/// </summary>
public class cWelcome : Singleton<cWelcome>
{
    #region Private Fields
    private vWelcome _welcomeView;
    private double _offlineGeneration;
    private int _offlineTime;
    #endregion

    #region Public Methods
    /// <summary>
    /// Nothing earned (no idle cash yet, or no time away) means the view does not open. A welcome
    /// still waiting to be collected keeps its amount and adds the new time away to it.
    /// </summary>
    public void Open()
    {
        double offlineGeneration = Singleton<cGame>.Instance.GetOfflineGeneration();
        int offlineTime = Singleton<cGame>.Instance.GetOfflineTime();
        if (_welcomeView != null)
        {
            offlineGeneration += _offlineGeneration;
            offlineTime += _offlineTime;
            Close();
        }

        _offlineGeneration = offlineGeneration;
        _offlineTime = offlineTime;
        if (_offlineGeneration <= 0)
        {
            return;
        }

        _welcomeView = new vWelcome();
        _welcomeView.Open(_offlineGeneration, _offlineTime);

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenWelcomeBack, string.Empty);
    }

    public void Close()
    {
        if (_welcomeView == null)
        {
            return;
        }

        // Cleared first, so a close reported back by the view stack does not run twice.
        vWelcome welcomeView = _welcomeView;
        _welcomeView = null;
        welcomeView.Close();
    }

    /// <summary>
    /// The time away starts again from now, so the same hours are not paid twice.
    /// </summary>
    public void CollectButtonClicked()
    {
        CashReward reward = new CashReward();
        reward.Quantity = _offlineGeneration;
        _offlineGeneration = 0;

        Singleton<cGame>.Instance.SaveLastGameTime();
        Close();

        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedCollect, string.Empty);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        reward.GiveReward();
    }
    #endregion
}

public class vWelcome
{
    private rWelcome viewRefs;

    public void Open(double offlineGeneration, int offlineTime)
    {
        GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("Welcome", GameState.GamePlay, Singleton<cWelcome>.Instance.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObject.GetComponent<rWelcome>();

        viewRefs.titleText.text = "Welcome Back!";
        viewRefs.offlineTimeText.text = "You were away for " + Singleton<cUtils>.Instance.GetUITimeFormat(offlineTime);
        viewRefs.offlineEarningsText.text = Singleton<cUtils>.Instance.GetUICurrency(offlineGeneration);

        viewRefs.collectButton.onClick.AddListener(Singleton<cWelcome>.Instance.CollectButtonClicked);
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
