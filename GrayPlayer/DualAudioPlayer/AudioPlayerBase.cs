namespace DualAudioPlayer
{
    /// <summary>
    /// What a player is doing now.
    /// </summary>
    public enum PlayerState
    {
        Stopped,
        Playing,
        Paused
    }

    /// <summary>
    /// Base of the audio players.
    /// </summary>
    public abstract class AudioPlayerBase
    {
    }
}
