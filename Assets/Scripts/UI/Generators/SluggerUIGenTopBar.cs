using Domain;
using Common;
using UnityEngine;

public class SluggerUIGenTopBar : BaseUIGen
{
	public SluggerUIGenTopBar() {}
	
	public override GameObject CreateUI(GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		// scaling;
		float scale = UITools.SC(gs);
		int screenWidth = ScreenInfo.width;
		var factory = new UIFactory();

		// NULL CHECKS;
		if (gs == null || string.IsNullOrEmpty(name))
			return null;

		// Built straight from CreateNewUI, so there is no base header, background or close button;
		GameObject a = factory.CreateNewUI(gs, name, "ScoreboardLayer");
		if (a == null)
			return null;

		// moved this panel a little farther back;
		GameObject panel = UITools.GetPanel(a);
		if (panel == null)
			return null;
		panel.transform.localPosition = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, panel.transform.localPosition.z - 1f);
		

		// CREATE FACTORY;
		GameObject c = null;

		#region MAIN CAMERA;
		Camera camera = a.GetComponentInChildren<Camera>();
		if (camera != null)
			camera.clearFlags = CameraClearFlags.Depth;
		#endregion

		// new V 1.2.0 - 7/29/2014 -> bottom bar for controls;
		// Sprite of back ground for better design of control depth, specifically for news popup;
		float bottomBarHeight = GetBottomBarUIHeight(gs);
		// Centers the bar so its bottom edge meets the screen bottom. For example, height 960 and
		// a bar of 80 give -480 + 40 = -440;
		float bottomBarY = -ScreenInfo.height / 2 + bottomBarHeight / 2f;
		c = factory.Create(gs, "Sprite", a, "BottomBar", new Rect(0f, bottomBarY, screenWidth, bottomBarHeight), string.Empty, string.Empty, "GreenBackground");
		if (c == null)
			return null;

		#region MICKEY CARD / LOGO;
		float mickeyWidth = 59f;
		float mickeyHeight = 59f;
		if (scale > 1f)
		{
			mickeyWidth = 134f;
			mickeyHeight = 135f;
		}
		// Mid-size screens override scale to 1.2, giving a 70.8 square logo and 2.4 margins;
		if (scale >= 1.4f && scale <= 1.6f)
		{
			scale = 1.2f;	// need to do a little bit of padding;	
			mickeyWidth = 59f * scale;
			mickeyHeight = 59f * scale;
		}

		float mickeyMarginX = 2f * scale;	// a bit of a clip at the top;
		float mickeyMarginY = 2f * scale;
		// Color.clear equals the default Color, so Create swaps in the UIColorName setting rather
		// than rejecting it;
		c = factory.Create(gs, "Sprite", a, "MickeyCard", new Rect(-ScreenInfo.width / 2 + mickeyWidth/2f + mickeyMarginX, ScreenInfo.height / 2 - mickeyHeight / 2f - mickeyMarginY, mickeyWidth, mickeyHeight), string.Empty, string.Empty, "GameLogo", Color.clear, UIWidget.Pivot.TopLeft);
		#endregion



		return a;
	}
}
