/*
 * Builds a small points readout on the scoreboard layer: a background sprite with a "Points:"
 * caption and a value label beneath it, placed near the right edge of the screen just under the
 * panel top. Sizes come from UITools.SC(gs). The caller's header, height and width are ignored in
 * favour of this generator's own values. All three widgets are switched off before the root object
 * is returned, so they stay hidden until something activates them by name.
 */
using Domain;
using Common;
using UnityEngine;

public class SluggerUIGenPoints : BaseUIGen
{
	public SluggerUIGenPoints() {}

	public override GameObject CreateUI(GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		// SCALING;
		float scale =  UITools.SC(gs);

		float panelOffset = 5f * scale;

		float xWidth = 90f * scale;
		float yHeight = 25f * scale;
		// At scale 2 the box is 180 by 50 with a 10 offset, so xPos = ScreenInfo.width/2 - 90 -
		// 10, which puts the box's right edge 10 units in from the screen edge.
		float xPos = ScreenInfo.width / 2 - xWidth / 2f - panelOffset;
		float yPos = ScreenInfo.height / 2 - GetPanelTopHeight(gs) - yHeight * 2f - panelOffset;
		// NULL CHECKS;
		if (gs == null || string.IsNullOrEmpty(name))
			return null;

		GameObject a = base.CreateUI(gs, name, "None", yHeight, xWidth, "ScoreboardLayer", headerPivot);


		if (a == null)
			return null;

		// moved this panel a little farther back;
		GameObject panel = UITools.GetPanel(a);
		if (panel == null)
			return null;
		panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, panel.transform.localPosition.z - 1f);
		

		// CREATE FACTORY;
		var factory = new UIFactory();
		GameObject c = null;

		#region MAIN CAMERA;
		Camera camera = a.GetComponentInChildren<Camera>();
		// Clearing only depth leaves whatever earlier cameras drew visible under this UI.
		if (camera != null)
			camera.clearFlags = CameraClearFlags.Depth;
		#endregion

		#region BACKGROUND;
		float backgroundOffset = 4f * scale;
		UISprite backgrnd = GameObjectUtils.GetComponentNamed<UISprite>(a, "Background");
		if (backgrnd != null)
		{
			backgrnd.spriteName = "DropdownBG";
			// The background sits one row below yPos, behind the value label, and is 4*scale
			// taller than a row.
			backgrnd.transform.localPosition = new Vector3(xPos, yPos - yHeight, 1f);
			backgrnd.transform.localScale = new Vector3(xWidth, yHeight + backgroundOffset, 1f);
			backgrnd.MakePixelPerfect();
		}
		#endregion

		#region POINTS TEXT LABEL;
		// new V 1.2.0 8/1/2014 - LABEL STYLE;
		c = factory.Create(gs, "Label", a, "PointsLabel", new Rect(xPos, yPos, xWidth, yHeight), "Points:", string.Empty);
		if (c == null)
			return null;
		UILabel labl = GameObjectUtils.GetComponentNamed<UILabel>(a, "PointsLabel");
		if (labl != null)
			labl.OverrideScale = 0.75f;
		#endregion

		#region POINTS VALUE (TEXT);
		float textWidthAdjust = 30f * scale;
		c = factory.Create(gs, "Label", a, "PointsText", new Rect(xPos, yPos - yHeight - backgroundOffset / 3f, xWidth + textWidthAdjust, yHeight), string.Empty, "PointsUIHandler", string.Empty, Color.black);
		labl = GameObjectUtils.GetComponentNamed<UILabel>(a, "PointsText");
		if (labl != null)
			labl.OverrideScale = 0.75f;
		#endregion

		// new V 1.2.1 - 8/21/2014 - TO HANDLE SMALLER AD SPACE; points UI starts hidden;
		UITools.SetActive(a, "Background", false);
		UITools.SetActive(a, "PointsLabel", false);
		UITools.SetActive(a, "PointsText", false);

		return a;
	}
}
