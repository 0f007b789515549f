/*
 * Holds the Audio prefab's inspector-assigned sources and clips, which cGameAudio reads field by
 * field after instantiating the prefab.
 */
using UnityEngine;


public class rAudio : MonoBehaviour
{
    public AudioSource musicAudioSource;
    public AudioSource ambientAudioSource;
    public AudioSource sfxAudio;

    public AudioClip ambientBackgroundMusic;
    public AudioClip farmBackgroundMusic;

    public AudioClip farmPlace;
    public AudioClip btnClick;
    public AudioClip treeClick;
    public AudioClip cashCollect;
    /// <summary>
    /// PlaySFX picks one entry at random for each bird kill.
    /// </summary>
    public AudioClip[] birdKills;
    public AudioClip menuOpen;
    public AudioClip menuClose;
    public AudioClip tractorHorn;
    public AudioClip newsPaper;
    public AudioClip squarecrowEntry;
    public AudioClip upgrade;
    public AudioClip hireManager;
    public AudioClip spinWheelWithReward;
    public AudioClip addCoin;
    public AudioClip boostSuccess;
}
