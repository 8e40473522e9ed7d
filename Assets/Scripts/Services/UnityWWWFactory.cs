using System;
using System.Collections;
using Domain;
using UnityEngine;

public class UnityWWWFactory : IWWWFactory
{
    public IWWW GetWWW()
    {
        return new UnityWWW();
    }
}

/// <summary>
/// Fetches a URL with a coroutine on the client's GameState and hands the text, or the error, to the callback.
/// </summary>
public class UnityWWW : IWWW
{
    public void GetData(GameState gs, string uri, ClientStringCallback callback)
    {
        ClientGameState clgs = gs as ClientGameState;
        // Only the client state can run coroutines; otherwise, or with no callback, the request is
        // dropped and the callback never fires.
        if (clgs == null || callback == null) return;
        clgs.StartCoroutine(Fetch(gs, uri, callback));
    }

    private IEnumerator Fetch(GameState gs, string uri, ClientStringCallback callback)
    {
        WWW www = new WWW(uri);
        yield return www;

        // Exactly one of text and error is non-null in the callback.
        if (string.IsNullOrEmpty(www.error)) callback(gs, www.text, null);
        else callback(gs, null, new Exception(www.error));
    }
}
