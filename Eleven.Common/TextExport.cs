namespace Eleven.Common
{
    /// <summary>
    /// none is zero, so a default TextExport skips speech-to-text decoding.
    /// </summary>
    public enum TextExport
    {
        /// <summary>
        /// Не декодируем аудио в текст
        /// </summary>
        none,
        
        pdf,

        docx,

        txt,

        // Another version's names for the same formats.
        None = none,
        Pdf = pdf,
        Doc = docx,
        PlainText = txt
    }
}
