/*
 * Contract for fetching a URI and returning the text through a callback.
 */
namespace Domain
{
    public interface IWWW
    {
        void GetData(GameState gs, string uri, ClientStringCallback callback);
    }
}
