namespace Eleven.Common.BufferedInterfaces
{
    /// <summary>
    /// Data a list can search for a text.
    /// </summary>
    public interface ISearchableControlData
    {
        bool ContainsText(string text);
    }
}
