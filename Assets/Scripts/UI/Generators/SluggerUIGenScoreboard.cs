/*
 * Builds the billboard-style scoreboard on the scoreboard layer: a background sprite at 24% of
 * screen height, with points, time, runs, inning and outs labels laid out around its centre. Two
 * scales are used. A stepped one (1 below raw scale 2, otherwise the raw value) sets the
 * background size and the main offsets. The raw UITools.SC(gs) sets the label sizes. After
 * creation every widget is pushed back in depth and z, and an existing ScreenCards object is moved
 * under this panel.
 */
using Domain;
using Common;
using UnityEngine;

public class SluggerUIGenScoreboard : BaseUIGen
{
	public SluggerUIGenScoreboard() {}

	public override GameObject CreateUI(GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		// Whatever layer the caller passes is replaced, so the scoreboard is always built on
		// ScoreboardLayer.
		layerName = "ScoreboardLayer";
		// NULL CHECKS;
		if (gs == null || string.IsNullOrEmpty(name))
			return null;

		// no close button;
		GameObject a = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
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
		if (camera != null)
			camera.clearFlags = CameraClearFlags.Depth;
		#endregion

		int scoreBoardY = (int)(ScreenInfo.height * 0.24f);

		#region BACKGROUND;
		float backgroundWidth  = 158f;
		float backgroundHeight = 185f;

		float scale = UITools.SC(gs);
		// E.g. raw 1.5 gives scale 1 and the 158 by 185 background; raw 2 gives scale 2 and the
		// 332 by 387 one.
		if (scale < 2f)
			scale = 1f;
		float screenScale = UITools.SC(gs);
		if (scale > 1f)
		{
			backgroundWidth  = 332f;
			backgroundHeight = 387f;
		}
		UISprite backgrnd = GameObjectUtils.GetComponentNamed<UISprite>(a, "Background");
		if (backgrnd != null)
		{
			backgrnd.spriteName = "Graphic_Billboard";
			backgrnd.transform.localScale = new Vector3(backgroundWidth, backgroundHeight, 1f);
			backgrnd.transform.localPosition = new Vector3(0, scoreBoardY, 0);
			backgrnd.MakePixelPerfect();
		}
		#endregion

		#region CALC POSITIONS;
		// don't want to add too much padding between ball circle and edges;
		float centerOffset = 42f * scale;
		if (scale > 1f)
			centerOffset += (6f * (scale - 1f));
		
		float pointsY  = 45f * scale + scoreBoardY;
		float timeY =  9f * scale + scoreBoardY;
		float rbAndOutsY = -47f * scale + scoreBoardY;
		if (scale > 1f)
			pointsY = pointsY + (11f * (scale - 1f));
		#endregion

		#region POINTS;
		c = factory.Create(gs, "Label", a, "PointsText", new Rect(0f, pointsY, (backgroundWidth * 0.8f)/2f, 40f * scale), "0", string.Empty, string.Empty, Color.black);
		if (c == null)
			return null;
		#endregion
		#region Innings / Outs;
		c = factory.Create(gs, "Label", a, "TimeText", new Rect(0, timeY, 100f * UITools.SC(gs), 50f * UITools.SC(gs)), ":00", "ScoreboardHandler");
		#endregion

		c = factory.Create(gs, "Label", a, "RunsText", new Rect(-centerOffset, rbAndOutsY, 100f * UITools.SC(gs), 50f * UITools.SC(gs)), "0");
		#region Stats that change constantly; R 0/H 3/E 0/RBI 5;
		float adjust = 0;
		// Between raw scales 1.4 and 1.6 the inning label drops 5 units. This is the same band
		// where TimeText keeps scale 1 instead of 1.4.
		if (screenScale >= 1.4 && screenScale <= 1.6)
			adjust = -5f;
		c = factory.Create(gs, "Label", a, "InningText", new Rect(0f, rbAndOutsY + (14f * UITools.SC(gs)) + adjust, 100f * UITools.SC(gs), 50f * UITools.SC(gs)), "0");
		#endregion

		c = factory.Create(gs, "Label", a, "OutsText", new Rect(centerOffset, rbAndOutsY, 100f * UITools.SC(gs), 50f * UITools.SC(gs)), "0");

		#region LABEL SIZING;
		UILabel[] labels = a.GetComponentsInChildren<UILabel>();
		if (labels != null)
		{
			foreach (UILabel l in labels)
			{
				if (l.name == null)
					continue;
				if (l.name == "TimeText")
				{
					if (screenScale < 1.4f || screenScale > 1.6f)
						l.OverrideScale = 1.4f;
					else
						l.OverrideScale = 1;
				}
				else if (l.name.IndexOf("Header") >= 0)
					l.OverrideScale = 1;
				else if (l.name.IndexOf("Text") >= 0)
					l.OverrideScale = 1;
				l.MakePixelPerfect();
			}
		}
		#endregion

		UIWidget[] widgets = a.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget widget in widgets)
		{
			// Every widget of this UI ends up 100 below its set depth and 1 unit further back in
			// z.
			widget.depth -= 100;
			Vector3 p = widget.transform.localPosition;
			widget.transform.localPosition = new Vector3(p.x, p.y, p.z - 1f);
			widget.MakePixelPerfect();
		}
		GameObject screenCards = GameObject.Find("ScreenCards");
		if (screenCards != null)
		{
			screenCards.transform.parent = panel.transform;
			// GameObject.Find only returns an active object, and setting layer changes only that
			// object, not its children.
			screenCards.layer = LayerMask.NameToLayer("ScoreboardLayer");
		}

		return a;
	}
}
