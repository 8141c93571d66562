/*
 * Lists attach outcomes with fixed numbers, so Attached is the zero default.
 */
namespace Eleven.Common
{
    public enum AttachStatus
    {
        Attached = 0,
        Pending = 1,
        Failed = 2,
        Unknown = 3
    }
}
