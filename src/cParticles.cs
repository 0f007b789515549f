using DG.Tweening;
using UnityEngine;

/// <summary>
/// One-shot particle effects played over the gameplay (the leaves of a tapped tree).
/// </summary>
public class cParticles : Singleton<cParticles>
{
    #region Private Fields
    private const float kLeavesLifeTime = 1.5f;

    private GameObject leavesPrefab;
    #endregion

    #region Public Methods
    public void Open()
    {
        leavesPrefab = Resources.Load<GameObject>("LeavesParticle");
    }

    /// <summary>
    /// Plays the falling leaves at a world position on the top layer; the effect removes itself
    /// after its life time.
    /// </summary>
    public void PlayLeavesAnimation(Vector3 position)
    {
        GameObject leaves = Instantiate(leavesPrefab);
        leaves.name = "Leaves";
        leaves.transform.SetParent(Singleton<cViewStack>.Instance.GetLayer(Layer.Top), false);
        leaves.transform.position = position;
        leaves.GetComponent<ParticleSystem>().Play();
        DOTween.Sequence()
            .AppendInterval(kLeavesLifeTime)
            .AppendCallback(() =>
            {
                if (leaves != null)
                {
                    Destroy(leaves);
                }
            })
            .Play();
    }
    #endregion
}
