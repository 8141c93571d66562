using System;

namespace ControlsV5
{
    /// <summary>
    /// A request to recognize a call again; the sender is the language box.
    /// </summary>
    public class LanguageChangedEventArgs : EventArgs
    {
        public bool ReRecognizeSameLanguage { get; set; }
    }
}
