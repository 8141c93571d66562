/*
 * One shared text constant, holding the word "Phone".
 */
namespace Eleven.Common
{
    public static class Strings
    {
        public const string Phone = "Phone";
    }
}
