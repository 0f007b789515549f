/*
 * Plays a one-shot boost effect on start. The bolt shrinks from ten times its size to normal in
 * 0.2 s while a coroutine shows the flash object briefly. After a short interval the world shakes,
 * and 0.15 s later the object destroys itself. SetGlowColor tints both images.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class BoostAnimation : MonoBehaviour
{
	public Transform bolt;

	public Image boltImage;

	public GameObject flashObject;

	public Image flashImage;

	private void Start()
	{
		PlayAnimation();
	}

	private void PlayAnimation()
	{
		bolt.localScale = Vector3.one * 10f;
		StartCoroutine(PlayFlashEffect());
		DOTween.Sequence().Append(bolt.DOScale(Vector3.one, 0.2f)).SetEase(Ease.Linear)
			.AppendInterval(kGame.kMinTweenTime)
			.AppendCallback(ShakeWorld)
			.AppendInterval(0.15f)
			.AppendCallback(AnimationEnded);
	}

	private IEnumerator PlayFlashEffect()
	{
		// The flash turns on one frame after start and turns off two frames later.
		yield return null;
		flashObject.SetActive(true);
		yield return null;
		yield return null;
		flashObject.SetActive(false);
	}

	private void ShakeWorld()
	{
		Singleton<cGameplay>.Instance.ShakeWorld(7, 0.15f, 0f);
	}

	private void AnimationEnded()
	{
		Object.Destroy(gameObject);
	}

	public void SetGlowColor(Color color)
	{
		flashImage.color = color;
		// The bolt keeps its own alpha, so only its hue changes. For example, red with a bolt
		// alpha of 0.5 gives a half-transparent red bolt.
		color.a = boltImage.color.a;
		boltImage.color = color;
	}
}
