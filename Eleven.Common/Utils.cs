namespace Eleven.Common
{
    public static class Utils
    {
        /// <summary>
        /// Hands the text back as it is: the hidden names are not decoded here.
        /// </summary>
        public static string DecryptString(string text)
        {
            return text;
        }
    }
}
