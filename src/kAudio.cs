/*
 * Audio keys: cGameAudio switches on SFX to choose one-shot clips, vibration and loop clips.
 */
using UnityEngine;

public class kAudio
{
    public enum BackgroundMusic
    {
        None,
        backgroundMusic,
        ChestOpeningBackgroundMusic,
        BattleBackgroundMusic,
        ResultScreenBackgroundMusic,
        MenuBackgroundMusic,

    }

    /// <summary>
    /// Cast to int, these values key cGameAudio's looping-source dictionary, so each value has at
    /// most one running loop.
    /// </summary>
    public enum SFX
    {
        None,
        ButtonClick,
        CashCollect,
        TreeClick,
        FarmPlace,
        FarmBG,
        BirdKill,
        MenuOpen,
        MenuClose,
        TractorHorn,
        NewsPaper,
        squarecrowEntry,
        Upgrade,
        HireManager,
        SpinWheelWithReward,
        AddCoin,
        BoostSuccess,
    }
}
