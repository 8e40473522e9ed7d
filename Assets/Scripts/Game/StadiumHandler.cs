/*
 * Sets up the stadium backdrop at start. It loads a texture chosen by a screen-dependent file
 * suffix, puts it on the Stadium object and scales the object so its on-screen bounds fill the
 * screen. It then starts a coroutine that may play an ambient sound each second during a game.
 * Start stops early, before the coroutine starts, if the object, texture, renderer or material is
 * missing.
 */
using System.Collections;

using UnityEngine;

using Common;
using Domain;
using Services;
using Services.CardGame;

public class StadiumHandler : BaseBehaviour
{
    /// <summary>
    /// Counts one-second ticks since the last ambient sound; starting at 100 means the first sound
    /// does not wait for the 25-tick gap.
    /// </summary>
    private int noSoundtimes = 100;

    // Use this for initialization
    void Start()
    {
        var gameObj = GameObject.Find("Stadium");
        if (gameObj == null) return;

        float width = Screen.width;
        float height = Screen.height;
        string fileSuffix = UITools.GetFileNameSuffix(gs);
        string objName = "Stadium" + fileSuffix;
        Texture tex = Resources.Load(objName) as Texture;
        if (tex == null) return;

        if (gameObj.renderer == null || gameObj.renderer.material == null) return;

        gameObj.renderer.material.mainTexture = tex;

        // Each factor divides the screen size by the object's current on-screen size, so a rect
        // 400 pixels high on an 800-pixel screen gives scaley 2; the vertical factor goes on the
        // local z axis.
        var rect = BoundsToScreenRect(gameObj.renderer.bounds);
        float scaley = 1f * height / rect.height;
        float scalex = 1f * width / rect.width;
        gameObj.transform.localScale = new Vector3(scalex, 1f, scaley);

        var localPos = gameObj.transform.localPosition;
        float offset = 0;
        Vector3 newLoc = new Vector3(localPos.x, localPos.y + offset, localPos.z);
        gameObj.transform.localPosition = newLoc;

        StartCoroutine(PlayAmbientSounds());
    }

    /// <summary>
    /// Projects the top-left and bottom-right corners of the bounds at z 0 to screen space, then
    /// flips y with ScreenInfo.height so the rect's origin is at the top left.
    /// </summary>
    public Rect BoundsToScreenRect(Bounds bounds)
    {
        var camera = Camera.main;
        Vector3 topLeft = camera.WorldToScreenPoint(new Vector3(bounds.min.x, bounds.max.y, 0));
        Vector3 bottomRight = camera.WorldToScreenPoint(new Vector3(bounds.max.x, bounds.min.y, 0));
        return new Rect(topLeft.x, ScreenInfo.height - topLeft.y, bottomRight.x - topLeft.x, topLeft.y - bottomRight.y);
    }

    public IEnumerator PlayAmbientSounds()
    {
        IAudioService ias = null;
        CardGameUIHandler handler = null;

        while(true)
        {
            yield return new WaitForSeconds(1);

            // Services are looked up on every tick until the factory supplies them, so the loop
            // can start before the factory exists.
            if (ias == null && gs.fact != null)
            {
                ias = gs.fact.GetInstance<IAudioService>();
            }
            if (handler == null && gs.fact != null)
            {
                handler = gs.fact.GetInstance<CardGameUIHandler>();
            }

            // A sound plays only after more than 25 ticks since the last one, while a game is
            // running and not over, when the handler is not after a pitch and NextInt(10) returns
            // 3.
            if (gs.game != null && !gs.game.GameIsOver && 
                ias != null && noSoundtimes > 25 && gs.NextInt(10) == 3 && 
                handler != null && !handler.AfterPitch) 
            {
                ias.PlaySound(gs, "Ambient", 1, 1f);
                noSoundtimes = 0;
            }
            // The counter grows on every tick, including ticks with no game running.
            noSoundtimes++;
        }
    }
}
