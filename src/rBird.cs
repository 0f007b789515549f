/*
 * Flies a tappable bird left to local x = -400 with a DOTween sequence, and the sequence destroys
 * the bird on arrival. A tap speeds up the wing animation, grants the bird reward and sound once,
 * and swaps in a short escape tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class rBird : MonoBehaviour
{

    public Button birdBtn;
    public Animation birdAnimator;
    Sequence sequence;
    public float minyMovement = 80;
    public float maxyMovement = 200;
    public void Start()
    {
        birdBtn.onClick.AddListener(BirdClicked);

        sequence = DOTween.Sequence();

        float flightTime = UnityEngine.Random.Range(5f, 8f);
        float randyMovement = UnityEngine.Random.Range(minyMovement, maxyMovement);

        // The flight lasts 5–8 seconds and climbs by a random height between minyMovement and
        // maxyMovement, 80 to 200 by default.
        AnimateBird(new Vector3(-400, transform.localPosition.y + randyMovement), flightTime);

    }

    public void BirdClicked()
    {

        birdAnimator["Fly"].speed = 2f;
        // One tap a bird: the escape flight takes no more taps.
        birdBtn.interactable = false;

        // Killing the running sequence also drops its destroy callback; the new 0.5-second
        // sequence adds its own.
        if (sequence != null)
            sequence.Kill();

        AnimateBird(new Vector3(-400, transform.localPosition.y + minyMovement), 0.5f);
        cGameplay.Instance.GiveBirdKillReward(transform.position);
        cGameAudio.Instance.PlaySFX(kAudio.SFX.BirdKill);
    }

    public void AnimateBird(Vector3 to, float time)
    {
        // Stored so that a later tap can kill it.
        sequence = DOTween.Sequence();

        sequence.Append(transform.DOLocalMove(to, time).SetEase(Ease.Linear)).AppendCallback(delegate () {
            Destroy(gameObject);
        }).Play();
    }

}
