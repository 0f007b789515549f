/*
 * Keeps at most one message dialog and one floater open, replacing the old one when a new one is
 * shown. The dialog's button goes through DialogButtonClicked, which forgets and destroys the view
 * before running its onButton and then its onClose callback. Closing by any other route, a
 * replacement or the view stack's close, goes through CloseCommonDialog and runs no callbacks. A
 * floater's tween destroys the floater once the rise ends, and a newer floater kills an older one
 * early.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The one-button message dialog and the short floating message, both on the top layer.
/// </summary>
public class cCommonDialog : Singleton<cCommonDialog>
{
    #region Private Fields
    /// <summary>
    /// The open dialog, or null when none is open.
    /// </summary>
    private vCommonDialog dialogView;
    private vFloater floaterView;
    #endregion

    #region Public Methods
    /// <summary>
    /// Shows "CommonDialog" with the title, message and button text; a newer dialog replaces an
    /// open one. The button closes the dialog, then calls onButton and onClose.
    /// </summary>
    public void ShowCommonDialog(string dTitle, string dMessage, Sprite dIcon = null, string dBtnText = "OK", Sprite dBtnIcon = null, Action onClose = null, Action onButton = null)
    {
        // The old dialog is closed without its callbacks, so a replaced dialog never fires
        // onButton or onClose.
        CloseCommonDialog();
        dialogView = new vCommonDialog();
        dialogView.Open(dTitle, dMessage, dIcon, dBtnText, dBtnIcon, onClose, onButton);
    }

    /// <summary>
    /// Removes the dialog without its callbacks (as PeekAllViews does).
    /// </summary>
    public void CloseCommonDialog()
    {
        if (dialogView != null)
        {
            dialogView.Close();
            dialogView = null;
        }
    }

    /// <summary>
    /// Shows "Floater" with the message; it rises and goes away after 1.5 s of game time. A newer
    /// floater replaces an open one.
    /// </summary>
    public void ShowFloater(string message)
    {
        // A floater that already finished has nulled its own fields, so closing it again does
        // nothing.
        if (floaterView != null)
        {
            floaterView.Close();
        }
        floaterView = new vFloater();
        floaterView.Open(message);
    }
    #endregion

    #region Private Methods
    private void DialogButtonClicked(vCommonDialog view)
    {
        // The field is cleared only if the clicked view is still the current one, so a newer
        // dialog stays tracked.
        if (dialogView == view)
        {
            dialogView = null;
        }
        // The view is closed and forgotten before the callbacks run, so a callback that opens a
        // new dialog keeps it open.
        view.Close();
        view.InvokeCallbacks();
    }
    #endregion

    #region Views
    public class vCommonDialog
    {
        private rCommonDialog dialogRefs;
        private Action onClose;
        private Action onButton;

        public void Open(string title, string message, Sprite icon, string buttonText, Sprite buttonIcon, Action onClose, Action onButton)
        {
            this.onClose = onClose;
            this.onButton = onButton;
            // The view stack is given CloseCommonDialog as this view's close action.
            GameObject viewObject = Singleton<cViewStack>.Instance.CreateView("CommonDialog", GameState.GamePlay, Singleton<cCommonDialog>.Instance.CloseCommonDialog, ViewScreenType.Dialog, Layer.Top, false);
            dialogRefs = viewObject.GetComponent<rCommonDialog>();
            // The prefab's layout: the button holds its text and icon.
            dialogRefs.dialogButtonText.transform.SetParent(dialogRefs.dialogButton.transform, false);
            dialogRefs.dialogButtonIcon.transform.SetParent(dialogRefs.dialogButton.transform, false);
            dialogRefs.titleText.text = title;
            dialogRefs.messageText.text = message;
            dialogRefs.icon.sprite = icon;
            // The icon is hidden when none is given; the button icon below follows the same rule.
            dialogRefs.icon.gameObject.SetActive(icon != null);
            dialogRefs.dialogButtonText.text = buttonText;
            dialogRefs.dialogButtonIcon.sprite = buttonIcon;
            dialogRefs.dialogButtonIcon.gameObject.SetActive(buttonIcon != null);
            // Each open builds a fresh view object, so each gets exactly one listener.
            dialogRefs.dialogButton.onClick.AddListener(ButtonClicked);
            // Pops the dialog by 15% as it appears.
            Singleton<cAnimation>.Instance.PlayPunchAnimation(dialogRefs.transform, 0.15f);
        }

        public void Close()
        {
            // dialogRefs is nulled after destroying, so a second Close does nothing.
            if (dialogRefs != null)
            {
                UnityEngine.Object.Destroy(dialogRefs.gameObject);
                dialogRefs = null;
            }
        }

        public void InvokeCallbacks()
        {
            // onButton runs before onClose.
            if (onButton != null)
            {
                onButton();
            }
            if (onClose != null)
            {
                onClose();
            }
        }

        private void ButtonClicked()
        {
            // The click sound plays before the controller closes the dialog.
            Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
            Singleton<cCommonDialog>.Instance.DialogButtonClicked(this);
        }
    }

    public class vFloater
    {
        private const float kFloaterTime = 1.5f;
        private const float kFloaterRise = 100f;

        private rFloater floaterRefs;
        private Sequence sequence;

        public void Open(string message)
        {
            GameObject floaterObject = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Floater"));
            // Instantiate names the copy with a "(Clone)" suffix; renaming gives the object the
            // plain name Floater.
            floaterObject.name = "Floater";
            floaterObject.transform.SetParent(Singleton<cViewStack>.Instance.GetLayer(Layer.Top), false);
            // As the last sibling on the top layer it draws over the other views there.
            floaterObject.transform.SetAsLastSibling();
            floaterRefs = floaterObject.GetComponent<rFloater>();
            floaterRefs.messageText.text = message;

            Transform floaterTransform = floaterRefs.transform;
            // Rises 100 units over 1.5 s at a steady speed, then closes itself.
            sequence = DOTween.Sequence()
                .Append(floaterTransform.DOLocalMoveY(floaterTransform.localPosition.y + kFloaterRise, kFloaterTime).SetEase(Ease.Linear))
                .AppendCallback(() =>
                {
                    // The sequence is nulled first so Close does not kill the sequence from inside
                    // its own callback.
                    sequence = null;
                    Close();
                });
            sequence.Play();
        }

        public void Close()
        {
            if (sequence != null)
            {
                // Killing stops the rise when a floater is closed early by a newer one.
                sequence.Kill();
                sequence = null;
            }
            if (floaterRefs != null)
            {
                UnityEngine.Object.Destroy(floaterRefs.gameObject);
                floaterRefs = null;
            }
        }
    }
    #endregion
}

/// <summary>
/// The dialog prefab's wired parts, read by vCommonDialog.
/// </summary>
public class rCommonDialog : MonoBehaviour
{
    public Text titleText;
    public Text messageText;
    public Image icon;
    public Button dialogButton;
    public Text dialogButtonText;
    public Image dialogButtonIcon;
}

public class rFloater : MonoBehaviour
{
    public Text messageText;
}
