namespace ControlsV5
{
    /// <summary>
    /// What TranscriptContainer.ShowMessage shows beside its text: nothing (Loading), the buy
    /// button (ReRecognize) or the language choice (Translate).
    /// </summary>
    public enum TranscriptContainerMessageType
    {
        Loading,
        ReRecognize,
        Translate
    }
}
