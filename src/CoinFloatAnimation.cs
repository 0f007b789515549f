/*
 * Shows a floating coin reward that moves to endYPosition over animationTime and then destroys
 * itself. SetData fills in the labels.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CoinFloatAnimation : MonoBehaviour
{
	public float endYPosition;

	public float animationTime;

	public Text coinsAmount;

	public TextMeshProUGUI boostMultplier;

	public Image coinImage;

	private void Start()
	{
		coinImage.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
	}

	public void PlayAnimation()
	{
		DOTween.Sequence().Append(transform.DOLocalMoveY(endYPosition, animationTime).SetEase(Ease.Linear)).AppendCallback(DestoryGameObject);
	}

	public void SetData(double coins, int multiplier)
	{
		// The shown amount is the coins multiplied by the multiplier: 150 coins at 2 shows 300
		// with a "2x" badge, and at 1 the badge is hidden.
		coinsAmount.text = Singleton<cUtils>.Instance.GetUICurrency(coins * multiplier);
		boostMultplier.text = multiplier + "x";
		boostMultplier.gameObject.SetActive(multiplier > 1);
	}

	private void DestoryGameObject()
	{
		Object.Destroy(gameObject);
	}
}
