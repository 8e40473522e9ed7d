/*
 * Declares an empty interface, so implementers take on no members through it.
 */
namespace Domain
{
    public interface ILogService
    {
    }
}
