using System.Collections.Generic;

namespace Eleven.Common.Utilities
{
    /// <summary>
    /// The controls' shown words by key; an unknown key is shown as it is.
    /// </summary>
    public static class ContentMatcher
    {
        private static readonly Dictionary<string, string> Words = new Dictionary<string, string>
        {
            { "conversationsCointainerLabel", "No conversations" }
        };

        public static string GetWord(string key)
        {
            string word;
            return Words.TryGetValue(key, out word) ? word : key;
        }
    }
}
