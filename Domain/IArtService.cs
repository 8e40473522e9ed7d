/*
 * Contract for preloading art and downloading it by URL, with completion reported through a
 * handler.
 */
namespace Domain
{
    public delegate void OnDownloadHandler(GameState gs, string url, object obj);

    public interface IArtService
    {
        void PreloadArt(GameState gs);
        void DownloadArt(GameState gs, string url, OnDownloadHandler handler);
    }
}
