/*
 * Builds a menu panel with a top name sprite and four link buttons (Stats, Prizes, Clubhouse and
 * News), each with a baseball sprite at its left. The size strings it returns feed the base class
 * sizing. The panel gets a MainMenuHandler and a close button. Rows are laid out from one starting
 * y and stepped down by a fixed amount, with the ball and button of each row moved together.
 */
using Domain;
using Common;
using UnityEngine;

public class SluggerUIGenSecondaryMenu : BaseUIGen
{
	public SluggerUIGenSecondaryMenu() {}

	public override string GetWidthScale()	{ return "Medium"; }
	public override string GetHeightScale()	{ return "Small"; }
	public override string GetPanelTopScale() { return "Large"; }

	public override GameObject CreateUI(GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		// NULL CHECKS;
		if (gs == null || string.IsNullOrEmpty(name))
			return null;

		GameObject a = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
		if (a == null)
			return null;

		GameObject p = UITools.GetPanel(a);
		if (p == null)
			return null;

		// CREATE FACTORY;
		var factory = new UIFactory();

		p.AddComponent<MainMenuHandler>();
		float buttonOffsetY = GetPanelYShift(gs, height);
		AddCloseButton(gs, a, string.Empty);

		float scale = UITools.SC(gs);

		#region BALL TEXTURE;
		// The panel shift is scaled along with 67, so at scale 2 with a shift of 10 the first row
		// sits at 154.
		float ballTextureY = (67f + buttonOffsetY) * scale;

		float ballWidth = 58f * scale;
		if (scale > 1f)
			ballWidth = ballWidth - (5f * (scale-1f));	// make the ball it's final size;

		float ballHeight = ballWidth;
		float ballX = -width / 2f + ballWidth / 2f + (5f * scale);
		float ballY = ballTextureY + (5f * scale);
		// Buttons start to the right of the ball by this much. Their width is the panel width
		// minus twice this amount minus 20*scale, so they clear the ball on the left.
		float buttonXAdjust = ballWidth / 4f + (15f * scale);

		GameObject c = null;
		float topNameWidth = 230 * scale;
		float topNameHeight = 38 * scale;
		float topNameScreenOffset = 8f * UITools.SC(gs);
		topNameWidth *= 0.9f;
		topNameHeight *= 0.9f;
		// The top name is 90% of 230 by 38 scaled, pinned 8*scale below the panel's top edge and
		// nudged 10*scale left.
		c = factory.Create(gs, "Sprite", a, "TopName", new Rect(-10 * scale, height/2 - topNameHeight/2 - topNameScreenOffset, topNameWidth, topNameHeight), string.Empty, string.Empty, "TopBarName", Color.clear);
		if (c == null)
			return null;
		#endregion


		// new V 1.3 - 2/2/2016 - added buttons back that will take us to various pages on the site;
		// Stats;
		c = factory.Create(gs, "Button", a, "StatsButton", new Rect(buttonXAdjust, ballTextureY, width - (2 * buttonXAdjust) - (20f * scale), GetButtonHeight(gs)), "Stats", "StatsButtonHandler");
		c = factory.Create(gs, "Sprite", a, "StatsBall", new Rect(ballX, ballY, ballWidth, ballHeight), string.Empty, string.Empty, "Baseball");

		// Each following row is 63*scale lower: at scale 1 the button rows sit at 67, 4, -59 and
		// -122 plus the shift.
		float offsetY = -63f * scale;
		ballY += offsetY;
		ballTextureY += offsetY;

		// Prizes;
		c = factory.Create(gs, "Button", a, "PrizesButton", new Rect(buttonXAdjust, ballTextureY, width - (2 * buttonXAdjust) - (20f * scale), GetButtonHeight(gs)), "Prizes", "PrizesButtonHandler");
		c = factory.Create(gs, "Sprite", a, "PrizesBall", new Rect(ballX, ballY, ballWidth, ballHeight), string.Empty, string.Empty, "Baseball");

		ballY += offsetY;
		ballTextureY += offsetY;

		// Forums;
		c = factory.Create(gs, "Button", a, "ForumsButton", new Rect(buttonXAdjust, ballTextureY, width - (2 * buttonXAdjust) - (20f * scale), GetButtonHeight(gs)), "Clubhouse", "ForumsButtonHandler");
		c = factory.Create(gs, "Sprite", a, "ForumsBall", new Rect(ballX, ballY, ballWidth, ballHeight), string.Empty, string.Empty, "Baseball");

		ballY += offsetY;
		ballTextureY += offsetY;

		// News;
		c = factory.Create(gs, "Button", a, "NewsButton", new Rect(buttonXAdjust, ballTextureY, width - (2 * buttonXAdjust) - (20f * scale), GetButtonHeight(gs)), "News", "ButtonScreenNameHandler");
		c = factory.Create(gs, "Sprite", a, "NewsBall", new Rect(ballX, ballY, ballWidth, ballHeight), string.Empty, string.Empty, "Baseball");

		ballY += offsetY;
		ballTextureY += offsetY;

		return a;
	}
}
