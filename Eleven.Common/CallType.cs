namespace Eleven.Common
{
    /// <summary>
    /// Explicit values keep cyvotra as the default zero value.
    /// </summary>
    public enum CallType
    {        
        cyvotra = 0,
        file = 1,
        Cyvotra = 2,
        Binale = 3,
        Outbound = 4,
        Video = 5,
        Telephony = 6
    }
}
