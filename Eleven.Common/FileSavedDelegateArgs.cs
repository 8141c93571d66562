using System;

namespace Eleven.Common
{
    /// <summary>
    /// Arguments of a FileSavedEvent.
    /// </summary>
    public class FileSavedDelegateArgs : EventArgs
    {
    }
}
