/*
 * Plays a reward fly-in on the HUD. AnimateReward scatters pooled images of the currency sprite
 * around this object. Each image then drifts outward, flies to the target transform and shrinks,
 * and its share of the reward is credited when it lands. The reward is split evenly across the
 * images, and the rounding remainder is credited at once, so the parts add up to the requested
 * quantity. Open must run first, because it creates the image pool and caches the super cash
 * sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class vHUDRewardAnimation : MonoBehaviour
{
    public GameObject container;
    public Image rewardItem;

    private ImageObjectsPool imageObjectsPool;
    private Sprite superCashSprite;

    public void Open()
    {
        // Builds the image pool from rewardItem under this transform, with a size argument of 30.
        imageObjectsPool = new ImageObjectsPool(30, rewardItem, transform);
        superCashSprite = Singleton<cUtils>.Instance.GetSuperCashSprite();
        DisableContainer();
    }

    public void AnimateReward(double rewardQuantity, RewardType rewardType, Transform target, float maxObjects = 24)
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.CashCollect);
        // The image count is the quantity clamped to the range 1 to maxObjects, then floored. For
        // example, 7.5 gives 7, 0.3 gives 1 and 500 gives 24.
        float iterations = (float)Math.Floor(Mathf.Clamp((float)rewardQuantity, 1f, maxObjects));

        Dictionary<Vector3, GameObject> rewardObjects = new Dictionary<Vector3, GameObject>();

        // Each image's share is rounded. For example, 500 spread over 24 images gives 21 each.
        double eachImageReward = Math.Round(rewardQuantity / iterations);
        float time = DisperseObjects(rewardObjects, iterations, rewardType);

        foreach (KeyValuePair<Vector3, GameObject> rewardObject in rewardObjects)
        {
            StartCoroutine(PlayPushRewardEffect(rewardObject, time, eachImageReward, rewardType, target));
        }

        // The remainder is credited immediately, for example 500 - 21*24 = -4. It is negative
        // whenever rounding went up.
        double distributedReward = eachImageReward * iterations;
        double extraReward = rewardQuantity - distributedReward;
        AddReward(extraReward, rewardType);
    }

    private float DisperseObjects(Dictionary<Vector3, GameObject> rewardObjects, float loopCount, RewardType rewardType)
    {
        // The scatter tween's length is returned as well. It sets how long each image waits before
        // its second phase.
        float time = 0.3f;

        for (int i = 0; i < loopCount; i++)
        {
            GameObject rewardObject = GetImageObject(GetCurrencySprite(rewardType));
            // Picks a random point within 200 units of the centre. This point is also the
            // dictionary key that later sets the drift direction.
            Vector3 scatterPosition = UnityEngine.Random.insideUnitCircle * 200;

            rewardObject.transform.DOLocalMove(scatterPosition, time);
            rewardObjects.Add(scatterPosition, rewardObject);
        }

        return time;
    }

    private IEnumerator PlayPushRewardEffect(KeyValuePair<Vector3, GameObject> rewardObject, float timeWait, double rewardQuantity, RewardType rewardType, Transform target)
    {
        // Waits half the scatter time, then drifts outward to 1.2 times the scatter offset over 5
        // seconds. The drift is killed after 0.2 to 1.2 seconds, so the images leave at staggered
        // times.
        yield return new WaitForSeconds(timeWait * 0.5f);
        Transform rewardObjectTransform = rewardObject.Value.transform;
        rewardObjectTransform.DOLocalMove(rewardObject.Key * 1.2f, 5f);
        yield return new WaitForSeconds(0.2f + UnityEngine.Random.Range(0f, 1f));
        rewardObjectTransform.DOKill();

        Sequence seq = DOTween.Sequence();

        // Flies to the target's world position, then shrinks to zero. Only after that is the share
        // credited, the target punched and the image returned to the pool.
        seq.Append(rewardObjectTransform.DOMove(target.position, 0.5f));
        seq.Append(rewardObjectTransform.DOScale(0, 0.2f));
        seq.AppendCallback(() =>
        {
            AddReward(rewardQuantity, rewardType);
            Singleton<cAnimation>.Instance.PlayPunchAnimation(target, 0.2f);
            imageObjectsPool.AddToPool(rewardObjectTransform.GetComponent<Image>());
        });
    }

    private GameObject GetImageObject(Sprite imageSprite)
    {
        GameObject rewardImage = imageObjectsPool.GetCachedObject().gameObject;
        rewardImage.GetComponent<Image>().sprite = imageSprite;
        rewardImage.transform.SetParent(transform, false);
        rewardImage.transform.SetAsLastSibling();
        // DOKill(true) completes any tween left over from a previous use before the position and
        // scale are reset.
        rewardImage.transform.DOKill(true);
        rewardImage.transform.localPosition = Vector3.zero;
        rewardImage.transform.localScale = Vector3.one;
        rewardImage.SetActive(true);

        return rewardImage;
    }

    private Sprite GetCurrencySprite(RewardType rewardType)
    {
        switch (rewardType)
        {
            case RewardType.Cash:
                return Singleton<cUtils>.Instance.GetCoinSprite();
            case RewardType.SuperCash:
                return superCashSprite;
            default:
                // Any other reward type shows the coin sprite.
                return Singleton<cUtils>.Instance.GetCoinSprite();
        }
    }

    private void AddReward(double quantity, RewardType rewardType)
    {
        // Other reward types are not credited.
        switch (rewardType)
        {
            case RewardType.Cash:
                Singleton<cPlayer>.Instance.AddCoins(quantity);
                Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.AddCoin);
                break;
            case RewardType.SuperCash:
                Singleton<cPlayer>.Instance.AddSuperCash((int)quantity);
                Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.AddCoin);
                break;
        }
    }

    private void OnAnimationCompletion()
    {
        DisableContainer();
    }

    private void DisableContainer()
    {
        container.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts a world position to pixel offsets from the screen centre. For example, viewport
    /// point (0.5, 0.5) gives (0, 0).
    /// </summary>
    private Vector3 ConvertWorldSpaceToUI(Vector3 giftPosition)
    {
        Vector2 pos = Camera.main.WorldToViewportPoint(giftPosition);
        Vector2 propotionalValue = new Vector2(((pos.x * Screen.width) - Screen.width * 0.5f), ((pos.y * Screen.height) - Screen.height * 0.5f));

        return propotionalValue;
    }
}
