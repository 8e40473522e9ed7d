/*
 * Read-write string id; DomainUtils.GetObjId checks this interface first.
 */
namespace Domain
{
    public interface IStringId
    {
        string Id { get; set; }
    }
}
