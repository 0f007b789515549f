/*
 * Makes a tree button react to clicks with a sound, a punch animation and leaf particles, and
 * ignores further clicks until the animation's completion callback clears the busy flag.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class eTree : MonoBehaviour {

    bool isAnimating;
    Vector3 centerPoint;

    void Awake() {
        isAnimating = false;
        gameObject.GetComponent<Button>().onClick.AddListener(TreeClicked);
        // A tenth of the rect's local centre, added to the world position as a small offset for
        // the particles.
        centerPoint = (transform.GetComponent<RectTransform>().rect.center) * 0.1f;
    }

    public void TreeClicked() {

        if (!isAnimating) {
            isAnimating = true;
            cGameAudio.Instance.PlaySFX(kAudio.SFX.TreeClick);
            // AnimationComplete is passed as the callback, and it clears the flag so the tree can
            // be clicked again.
            cAnimation.Instance.PlayPunchAnimation(transform, 0.15f,AnimationComplete);
            cParticles.Instance.PlayLeavesAnimation(transform.position + centerPoint);
        }
    }

    public void AnimationComplete() {
        isAnimating = false;
    }
}
