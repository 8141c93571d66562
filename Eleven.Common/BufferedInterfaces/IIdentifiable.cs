namespace Eleven.Common.BufferedInterfaces
{
    /// <summary>
    /// Data with an id unique in its list.
    /// </summary>
    public interface IIdentifiable
    {
        string Id { get; }
    }
}
