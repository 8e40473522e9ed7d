/*
 * Implements IArtService; the preload and download methods return immediately without using their
 * arguments.
 */
namespace Services
{
    using Domain;
    using Common;

    public class ArtService : IArtService
    {
        public ArtService() {
        }

        public void PreloadArt(GameState gs) {
        }
        
        public void DownloadArt(GameState gs, string url, OnDownloadHandler handler) {
        }
    }
}
