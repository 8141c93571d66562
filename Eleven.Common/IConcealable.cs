/*
 * Defines members that conceal or reveal something and report whether it is revealed.
 */
namespace Eleven.Common
{
    public interface IConcealable
    {
        void Conceal();
        void Reveal();

        bool Revealed { get; }
    }
}
