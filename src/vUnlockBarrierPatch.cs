using UnityEngine;

/// <summary>
/// The bridge patch shown in place of the buy-farm patch when the next farm lies behind a bridge.
/// It covers the buy-farm patch until the bridge is removed.
/// </summary>
public class vUnlockBarrierPatch
{
    private rUnlockBarrierPatch patchRefs;
    private double unlockCost;
    private int unlockTime;

    /// <summary>
    /// cost and time are the bridge's coin price and duration (Inactive); an Active patch gets the
    /// time left.
    /// </summary>
    public void Open(UnlockBarrierState state, mBarrierUnlock barrierUnlock, double cost, int time)
    {
        GameObject patchObject = Object.Instantiate(Resources.Load<GameObject>("UnlockBarrierPatch"));
        patchObject.name = "UnlockBarrierPatch";
        patchObject.transform.SetParent(Singleton<cGameplay>.Instance.GetFarmPatchParent(), false);
        patchRefs = patchObject.GetComponent<rUnlockBarrierPatch>();
        // The prefab's layout: each button and the timer box hold their texts.
        Nest(patchRefs.unlockCostText.transform, patchRefs.unlockBarrierButton.transform);
        Nest(patchRefs.unlockBtnCoinImg.transform, patchRefs.unlockBarrierButton.transform);
        Nest(patchRefs.timerText.transform, patchRefs.timerContainerGO.transform);
        Nest(patchRefs.activeTimerText.transform, patchRefs.instantUnlockButton.transform);
        Nest(patchRefs.instantUnlockCostText.transform, patchRefs.instantUnlockButton.transform);
        Nest(patchRefs.reduceTimerText.transform, patchRefs.reduceTimerButton.transform);

        GameObject unlockFarmPatch = GameObject.Find("UnlockFarmPatch");
        if (unlockFarmPatch != null)
        {
            unlockFarmPatch.SetActive(false);
        }

        unlockCost = cost;
        unlockTime = time;
        SetState(state, barrierUnlock);
    }

    /// <summary>
    /// Reads the saved bridge again, since paying, the ad and the gems change it.
    /// </summary>
    public void UpdateState(UnlockBarrierState state)
    {
        SetState(state, Singleton<cPlayer>.Instance.GetBarrierUnlock());
    }

    public void RemoveBridge()
    {
        cUtils.OnEverySecond -= patchRefs.UpdateActiveState;
        Object.Destroy(patchRefs.gameObject);
        patchRefs = null;
    }

    private static void Nest(Transform child, Transform parent)
    {
        child.SetParent(parent, false);
    }

    /// <summary>
    /// The Active state subscribes the patch's countdown; it is taken off first so that it never
    /// runs twice a second.
    /// </summary>
    private void SetState(UnlockBarrierState state, mBarrierUnlock barrierUnlock)
    {
        cUtils.OnEverySecond -= patchRefs.UpdateActiveState;
        patchRefs.SetBarrierState(state, barrierUnlock, unlockCost, unlockTime);
    }
}
