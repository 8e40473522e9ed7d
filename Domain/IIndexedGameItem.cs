/*
 * Declares a read-only integer Id that each implementing item must expose.
 */
namespace Domain
{
    public interface IIndexedGameItem
    {
        int Id { get; }
    }
}
