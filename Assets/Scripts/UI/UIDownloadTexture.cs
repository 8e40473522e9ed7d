/*
 * Downloads an image and shows it in a UITexture named textureName, under the object named
 * "UIRoot" plus parentName. The constructor stores its arguments and gives up silently when an
 * argument is missing or the root is not found. Otherwise it asks the IArtService for the URL,
 * with OnDownload as the callback. OnDownload clears any old image, reuses or creates the texture
 * widget, puts the download into a fresh material and calls the optional handler.
 */
using Domain;
using System;
using UnityEngine;

public class UIDownloadTexture
{
	private string 				url;
	private GameState 			gs;
	private string 				parentName;
	private string 				textureName;
	private Rect 				frame;
	/// <summary>
	/// Used as the texture's local z; -1 by default.
	/// </summary>
	private int 				depth = -1;
	private OnDownloadHandler 	handler;

	public UIDownloadTexture(GameState gsIn, string parentNameIn, string textureIn, Rect frameIn, string urlIn, OnDownloadHandler handlerIn = null, int depthIn = -1)
	{
		gs = gsIn;
		parentName = parentNameIn;
		textureName = textureIn;
		frame = frameIn;
		url = urlIn;
		depth = depthIn;
		handler = handlerIn;

		if (gs == null || string.IsNullOrEmpty(parentName) || string.IsNullOrEmpty(textureName) || string.IsNullOrEmpty(url))
			return;

		// if passed in texture name is not found, we do nothing at all - w/o the GameObject in our heirarchy, we're toast;
		GameObject gameObj = GameObject.Find("UIRoot" + parentName);
		if (gameObj == null)
			return;

		IArtService art = gs.fact.GetInstance<IArtService>();
		art.DownloadArt(gs, url, new OnDownloadHandler(OnDownload));
	}

	private void OnDownload(GameState _gs, string url, object obj)
	{
		// The root is looked up again because it may be gone by the time the download ends.
		GameObject parent = GameObject.Find("UIRoot" + parentName);
		if (parent == null)
			return;
		UITexture[] list = parent.GetComponentsInChildren<UITexture>();
		if (list == null)
			return;
		// destroy anything previously in our tacky download texture world;
		foreach (UITexture t in list)
		{
			if (t.name == textureName)
			{
				if (t.mainTexture != null)
					UnityEngine.Object.Destroy(t.mainTexture);
				t.mainTexture = null;
				if (t.material != null)
					UnityEngine.Object.Destroy(t.material);
				t.material = null;
				t.MakePixelPerfect();
			}
		}

		Texture2D texture = obj as Texture2D;
		if (texture == null || _gs == null || obj == null)
		{	// crap, bad texture!!!;
			if (handler != null)
				handler(gs, url, obj);
			return;
		}

		// find our primary texture;
		UITexture tex = null;
		foreach (UITexture t in list)
		{
			if (t.name == textureName)
			{
				tex = t;
				break;
			}
		}

		if (tex == null)
		{
			UIFactory fact = new UIFactory();
			GameObject textureObj = fact.Create(gs, "Texture", parent, textureName, frame, string.Empty, string.Empty, string.Empty);
			if (textureObj == null)
			{	// something went horribly wrong;
				if (handler != null)
					handler(gs, url, obj);
				return;
			}
			tex = textureObj.GetComponentInChildren<UITexture>();
			if (tex == null)
			{	// yikes, not good;
				if (handler != null)
					handler(gs, url, obj);
				return;
			}
			if (tex.renderer != null && tex.renderer.material != null)
				tex.renderer.material.shader = Shader.Find("Transparent/Diffuse");
		}

		// Reused widgets had their material cleared above, so they get a new Unlit/Transparent
		// Colored material; a newly created widget copies its own material if it has one.
		Material newMat = (tex.material == null) ? new Material(Shader.Find("Unlit/Transparent Colored")) : new Material(tex.material);
		tex.material = newMat;
		if (newMat.mainTexture != null)
			UnityEngine.Object.Destroy(newMat.mainTexture);
		newMat.mainTexture = texture;

		// fix depth;
		Vector3 pos = tex.transform.localPosition;
		tex.transform.localPosition = new Vector3(pos.x, pos.y, depth);	// need to be on top of our margin button;
		tex.MakePixelPerfect();

		if (handler != null)
			handler(gs, url, obj);
		// Clearing these makes the instance one-shot: a later callback still swaps the texture but
		// reaches no handler.
		handler = null;
		url = null;
		obj = null;
		gs = null;
	}
}
