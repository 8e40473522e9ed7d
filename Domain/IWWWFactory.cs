/*
 * Factory contract that supplies an IWWW instance for making requests.
 */
namespace Domain
{
    public interface IWWWFactory
    {
        IWWW GetWWW();
    }
}
