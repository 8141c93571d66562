using System;

namespace Eleven.Common
{
    /// <summary>
    /// Arguments of an AmplitueEvent.
    /// </summary>
    public class AmplitueDelegateArgs : EventArgs
    {
    }
}
