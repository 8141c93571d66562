namespace Eleven.Common
{
    /// <summary>
    /// An invite a user sent to an invitee.
    /// </summary>
    public class InviteClass
    {
        public string user { get; set; }
        public string Invitee { get; set; }
    }
}
