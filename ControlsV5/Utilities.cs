/*
 * Keeps the offered recognition languages as one shared static list; readonly fixes only the
 * reference, so entries can still be added or removed.
 */
using System.Collections.Generic;
using Eleven.Common;

namespace ControlsV5
{
    public static class Utilities
    {
        /// <summary>
        /// The recognition languages offered (those of RecognizeLanguages).
        /// </summary>
        public static readonly List<LanguageClass> LanguageClasses = new List<LanguageClass>
        {
            new LanguageClass { Key = "ru-RU", DisplayName = "Russian" },
            new LanguageClass { Key = "en-US", DisplayName = "English" }
        };
    }
}
