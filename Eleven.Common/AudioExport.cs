namespace Eleven.Common
{
    /// <summary>
    /// none comes first, so a default AudioExport value means no audio kept.
    /// </summary>
    public enum AudioExport
    {
        /// <summary>
        /// Не храним аудио
        /// </summary>
        none,
        
        mp3,
        
        wav,

        // Another version's names for the same choices.
        None = none,
        Audio = mp3,
        Wav = wav
    }
}
