namespace Eleven.Common.BufferedInterfaces
{
    /// <summary>
    /// Decides which data a list shows; FilterChanged is raised when the rules change.
    /// </summary>
    public interface IDataFilter<T>
    {
        event ElevenDelegates.VoidNoArgsDelegate FilterChanged;

        bool DataSatisfiesFilters(T data);
    }
}
