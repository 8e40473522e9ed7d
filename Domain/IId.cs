/*
 * Read-only integer id contract; the string form is IStringId.
 */
namespace Domain
{
    public interface IId
    {
        int Id { get; }
    }
}
