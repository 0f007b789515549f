using UnityEngine;

/// <summary>
/// The buy-farm patch at the end of the farm column, showing the next farm's coin price (and the
/// gem price when it is below the gem cutoff). The gem price follows idle cash while the patch is open.
/// </summary>
public class vUnlockFarmPatch
{
    private rUnlockFarmPatch patchRefs;
    private double _unlockCost;

    public void Open(double unlockCost)
    {
        GameObject patchObject = Object.Instantiate(Resources.Load<GameObject>("UnlockFarmPatch"));
        patchObject.name = "UnlockFarmPatch";
        patchObject.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);
        patchRefs = patchObject.GetComponent<rUnlockFarmPatch>();
        // The prefab's layout: each button holds its price.
        patchRefs.costText.transform.SetParent(patchRefs.unlockFarmPatchButton.transform, false);
        patchRefs.coinImg.transform.SetParent(patchRefs.unlockFarmPatchButton.transform, false);
        patchRefs.superCashCostText.transform.SetParent(patchRefs.unlockFarmPatchSuperCashButton.transform, false);
        ResetForNextPatch(unlockCost);
        cPlayer.OnPlayerIdleCoinsChange += SetSuperCashCost;
    }

    public void Close()
    {
        cPlayer.OnPlayerIdleCoinsChange -= SetSuperCashCost;
        patchRefs.RemoveTutorialArrow();
        Object.Destroy(patchRefs.gameObject);
    }

    /// <summary>
    /// Moves the patch below the newest farm with the next farm's price. A negative price means no
    /// farm is left to buy, and the patch hides.
    /// </summary>
    public void ResetForNextPatch(double unlockCost)
    {
        _unlockCost = unlockCost;
        patchRefs.transform.SetAsLastSibling();
        patchRefs.gameObject.SetActive(unlockCost >= 0);
        patchRefs.SetUnlockCoinsCost(unlockCost);
        SetSuperCashCost();
    }

    private void SetSuperCashCost()
    {
        double superCashCost = Singleton<cGameplay>.Instance.GetSuperCashToUnlockFarm(_unlockCost);
        patchRefs.SetUnlockSuperCashCost(superCashCost, !Singleton<cGameplay>.Instance.ExceedsLimitsToUnlockFarm(superCashCost));
    }

    public void SetUnlockButtonActive(bool interactable)
    {
        patchRefs.unlockFarmPatchButton.interactable = interactable;
        patchRefs.unlockFarmPatchSuperCashButton.interactable = interactable;
    }

    public void AddTutorialArrow()
    {
        patchRefs.AddTutorialArrow();
    }
}
