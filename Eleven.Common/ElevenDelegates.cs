namespace Eleven.Common
{
    /// <summary>
    /// Delegates shared by the controls.
    /// </summary>
    public static class ElevenDelegates
    {
        public delegate void VoidNoArgsDelegate();
    }
}
