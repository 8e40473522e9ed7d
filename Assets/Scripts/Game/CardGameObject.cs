/*
 * Holds one card's 3D object and loads its art: DownloadArt hides the object, parents it under the
 * scoreboard's ScreenCards, sizes it to a screen-based maximum and starts an asynchronous download
 * whose callback, OnDownload, applies the texture, fades it in and resizes it to the image's
 * aspect ratio.
 */
using System;
using UnityEngine;
using Domain;
using Domain.CardGame;
using Services;
 
public class CardGameObject {
    public static int times = 0;
    public GameObject go;
    public Card card;
    public int pos;
    public int nextPos;
    public float moveTime;
    public GameState gs;
    public Texture2D mainTexture;
    public bool Deleting;
    public float maxSize = 50f;

    public void DownloadArt(GameState gsIn, string url = "") {
        // gs is stored before any check returns, so later calls see the latest state passed in.
        gs = gsIn;
        if (go == null || gs == null || gs.fact == null || string.IsNullOrEmpty(url)) {
            return;
        }

        var scoreboard = GameObject.Find("UIRootScoreboard");
        var cardContainer = GameObjectUtils.FindChild(scoreboard, "ScreenCards");
        if (cardContainer == null) {
            return;
        }

        var rend = go.renderer;
        if (rend != null) {
            rend.material.shader = Shader.Find("Transparent/Diffuse");
            rend.material.color = Color.white;
            // The renderer stays hidden until OnDownload has a usable texture.
            rend.enabled = false;        
        }

        var artService = gs.fact.GetInstance<IArtService>();
        artService.DownloadArt(gs, url, OnDownload);
        go.transform.localRotation = new Quaternion(0f, 180f, 0f, 0f);

        var stadium = GameObject.Find("Stadium");
        if (stadium != null) {
            // A Stadium object, when present, replaces the fixed rotation set above.
            go.transform.localRotation = stadium.transform.localRotation;
        }

        go.layer = LayerMask.NameToLayer("ScoreboardLayer");
        go.transform.parent = cardContainer.transform;
        go.transform.localPosition = new Vector3(0f, 0f, -2f);

        // Capped at 75, otherwise a seventh of the larger screen side, e.g. 60 on a 420-wide
        // screen.
        maxSize = Math.Min(75, Math.Max(ScreenInfo.width, ScreenInfo.height) / 7);
        ObjScreenUtils.SetApparentSize(gs, go, maxSize, maxSize);
    }

    void OnDownload(GameState _gs, string url, object obj) {       
        var tex = obj as Texture2D;
        // The texture is stored before the Deleting check, so it is recorded even for a card being
        // removed.
        mainTexture = tex;
        if (Deleting) {
            return;
        }
        if (gs == null || gs.fact == null || go == null || tex == null || tex.width < 1 || tex.height < 1) {
            return;
        }

        if (go.renderer == null || go.renderer.material == null) {
            return;
        }

        go.renderer.enabled = true;
        go.renderer.material.shader = Shader.Find("Transparent/Diffuse");
        go.renderer.material.color = Color.white;
        go.renderer.material.mainTexture = tex;

        var dur = 0.5f;
        RenderUtils.FadeIn(go, dur, null);

        float sx = 1f;
        float sy = 1f;
        // The longer side keeps factor 1 and the shorter shrinks, e.g. a 200x100 image gives sx 1
        // and sy 0.5.
        if (tex.width > tex.height) {
            sy = 1f * tex.height / tex.width;
        }
        else {
            sx = 1f * tex.width / tex.height;
        }

        float sc = UITools.SC(gs);
        float scalar = 0.03f;
        // Scale 1.9 and up shrinks the multiplier to 0.0198, so with maxSize 60 that 200x100 image
        // becomes 1.188 by 0.594 instead of 1.8 by 0.9.
        if (sc >= 1.9f) {
            scalar = 0.03f * 0.66f;
        }

        var maxX = maxSize * sx * scalar;
        var maxY = maxSize * sy * scalar;

        ObjScreenUtils.SetApparentSize(gs, go, maxX, maxY);
    }
}
