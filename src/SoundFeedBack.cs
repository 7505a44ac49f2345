using UnityEngine;

public enum SoundType
{
    Bubble1,
    Bubble2,
    Bubble3,
    Bubble4
}

/// <summary>
/// Plays the pop sound named after the SoundType through AudioManager's effect player.
/// </summary>
public class SoundFeedBack
{
    private static SoundFeedBack instance;

    public static SoundFeedBack Instance => instance ??= new SoundFeedBack();

    public void PlaySound(SoundType soundType)
    {
        AudioManager.Instance.PlayEffect(soundType.ToString());
    }
}
