/*
 * Declares an error callback that takes the usual sender and EventArgs pair from System.
 */
using System;

namespace Eleven.Common
{
    public delegate void ErrorHandlerEvent(object sender, EventArgs args);
}
