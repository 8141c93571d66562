namespace Eleven.Common
{
    /// <summary>
    /// A recognition language: Key is its code (e.g. "en-US"), DisplayName its shown name.
    /// </summary>
    public class LanguageClass
    {
        public string Key { get; set; }
        public string DisplayName { get; set; }
    }
}
