/*
 * Downloads an image from a URL and passes the resulting texture to a callback, using a coroutine
 * run on the client game state; PreloadArt does nothing.
 */
using System;
using Domain;
using System.Collections;
using UnityEngine;

public class ClientArtService : IArtService
{
    public ClientArtService()
	{
	}

    public void PreloadArt(GameState gs)
    {
    }

    public void DownloadArt(GameState gs, string url, OnDownloadHandler handler)
    {
        ClientGameState clgs = gs as ClientGameState;
        if (clgs == null) return;
        // Only a ClientGameState can run the coroutine, so with any other state nothing downloads
        // and the handler is never called.
        clgs.StartCoroutine(DownloadArtCoroutine(gs, url, handler));
    }

    public IEnumerator DownloadArtCoroutine(GameState gs, string url, OnDownloadHandler handler)
    {
        WWW www = null;

        try
        {
            www = new WWW(url);
        }
        catch( Exception e )
        {
            Debug.Log(e.Message);
        }
        yield return www;

        Texture2D tex = null;

        try
        {
            // On success the texture is read before the WWW object is disposed. On an error, the
            // error text and URL are logged and the texture stays null.
            if (String.IsNullOrEmpty(www.error))
            {
                tex = www.texture;
                www.Dispose();
                www = null;
            }
            else
            {
                Debug.Log("DLERROR: " + www.error + " -- " + url);
                www.Dispose();
                www = null;
            }
        }
        catch (Exception e)
        {
            Debug.Log("Download exception: " + e.Message);
        }

        if (handler != null)
        {
            // The handler also runs on failure, with a null texture.
            handler(gs, url, tex);
            handler = null;
            tex = null;
            url = null;
            gs = null;
        }
    }

}
