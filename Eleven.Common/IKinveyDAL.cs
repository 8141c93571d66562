namespace Eleven.Common
{
    /// <summary>
    /// The data layer over the Kinvey backend.
    /// </summary>
    public interface IKinveyDAL
    {
    }
}
