namespace Eleven.Common
{
    /// <summary>
    /// A stored login record with the server's metadata.
    /// </summary>
    public class UserLoginResponse : UserLogin
    {
        public string _id { get; set; }
        public KinveyMetaData _kmd { get; set; }
    }
}
