/*
 * Builds NGUI panel screens through UIFactory and supplies the sizes and positions that subclasses
 * reuse when they add widgets. CreateUI makes the root object and a background sprite; when a
 * header is given, it also makes a top strip and an outlined header label. Most sizes are fixed
 * pixel counts multiplied by UITools.SC(gs), chosen by virtual getters that return words such as
 * Small or Large, so a subclass changes the layout by overriding those getters. GetPanelYShift
 * lowers any panel too tall for the space under the top bar, and GetNextButtonRect and
 * GetNextLabelRect stack widgets downward using per-instance counters.
 */
using System;
using Domain;
using Domain.CardGame;
using UnityEngine;

public class BaseUIGen
{
	/// <summary>
	/// Row counters advanced by GetNextButtonRect and GetNextLabelRect; nothing here resets them,
	/// so one instance lays out a single top-down stack of each.
	/// </summary>
	protected int NumButtons;
	protected int numLabels;
    public BaseUIGen ()
	{
	}
	
	public virtual GameObject CreateUI (GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
    {
		if (header == null) {
			header = string.Empty;
		}
		
		// Returns null for a missing GameState, settings or factory, an empty name, or a size
		// under 1, before anything is created.
		if (gs == null || gs.settings == null || string.IsNullOrEmpty (name) || gs.fact == null || height < 1 || width < 1) {
			return null;
		}
		
		float yShift = GetPanelYShift (gs, height);
		
		// Empty or "none" in any letter case means no top strip at all, while the exact value
		// "Blank" keeps the strip but adds no header label.
		if (string.IsNullOrEmpty (header) || header.ToLower() == "none") {
			header = string.Empty;
		}
		
		UIFactory uiFact = new UIFactory();
		GameObject newUI = uiFact.CreateNewUI (gs, name, layerName);
		if (newUI == null) {
			return newUI;
		}
		
		float scale = UITools.SC (gs);
		float panelTopHeight = this.GetPanelTopHeight (gs);
		string bgSprite = gs.settings.Find ("UIBackgroundSprite");
		string topBGSprite = gs.settings.Find ("UITopBackgroundSprite");
		float bottomBarHeight = 20f * UITools.SC (gs);
		// The background loses the bottom bar height and is lowered by half of it, so its top edge
		// stays at height / 2; with SC 2 the bar is 40, so a 700-high panel gets a 660-high
		// background centred at -20 plus the shift.
		GameObject mainPanel = uiFact.Create (gs, "Sprite", newUI, "Background", new Rect (0, -bottomBarHeight / 2.0f + yShift, width, height - bottomBarHeight), string.Empty, string.Empty, bgSprite + " Sliced");
		if (mainPanel == null) {
			return null;
		}
		
		if (!string.IsNullOrEmpty (header)) {
			// Centring the strip half its own height below height / 2 puts its top edge on the
			// panel's top edge.
			GameObject topPanel = uiFact.Create (gs, "Sprite", newUI, "BackgroundTop", new Rect (0, height / 2.0f - panelTopHeight / 2.0f + yShift, width, panelTopHeight), string.Empty, string.Empty, topBGSprite + " Sliced");
			if (topPanel == null) {
				return null;
			}
			
			if (header != "Blank") {
				GameObject headerLabel = uiFact.Create (gs, "Label", newUI, "Header", new Rect (-5 * scale, (height - panelTopHeight) / 2.0f + yShift, width * 0.83f, panelTopHeight), header, string.Empty, string.Empty, Color.clear, headerPivot, string.Empty, gs.settings.Find ("UIHeaderFontName"));
				if (headerLabel != null) {
					UILabel label = headerLabel.GetComponentInChildren<UILabel> ();
					if (label != null) {
						
						// Smaller top strips shrink the header font and widen lineWidth to make up
						// for it; Large or any other word leaves the label as created.
						if (GetPanelTopScale () == "Small") {
							label.OverrideScale *= 0.8f;
							label.lineWidth = (int)(label.lineWidth * 1.2);
						} else if (GetPanelTopScale () == "Medium") {
							label.OverrideScale *= 0.9f;
							label.lineWidth = (int)(label.lineWidth * 1.1);	
						}
						
						// Scale values from 1.4 to 1.6 narrow the header line by a further 10
						// percent after the size adjustment above.
						if (scale >= 1.4f && scale <= 1.6f) {
							label.lineWidth = (int)(0.9 * label.lineWidth);
						}
						
						// The outline is 2 times UITools.SC capped at 3, so SC 1 gives 2 and SC 2
						// gives 3 rather than 4.
						float outlineDistance = 2f * UITools.SC (gs);
						if (outlineDistance > 3) {
							outlineDistance = 3f;
						}
						
						label.effectStyle = UILabel.Effect.Outline;
						label.effectColor = new Color (0.525f, 0.031f, 0f);
						label.effectDistance = new Vector2 (outlineDistance, outlineDistance);
						
						label.MakePixelPerfect ();
					}
				}
			}
		}
		
		return newUI;
	}

	/// <summary>
	/// Returns how far to shift the UI from the middle of the screen (so it doesn't overlap the card).
	/// This value is negative.
	/// </summary>
	/// <returns>The uishift.</returns>
	/// <param name="gs">Gs.</param>
	/// <param name="height">Height.</param>
	public virtual float GetPanelYShift (GameState gs, float height)
	{
		float ph = 7 * UITools.SC (gs);
		float topBarHeight = GetTopUIBarHeight (gs);
		// The height of the panel (plus padding).
		float sh = ScreenInfo.height;
		// Space from the screen centre up to the top bar less padding; with a 640-high screen and
		// SC 1 that is 320 - 38 - 7 = 275, so a 700-high panel (half 350) shifts by -75 and a
		// 500-high panel does not shift.
		float availableHalfHeight = (sh / 2) - topBarHeight - ph;
		float uiHeight = height / 2.0f;
		float shift = 0.0f;
		
		if (uiHeight > availableHalfHeight) {
			shift = (availableHalfHeight - uiHeight);
		}
		
		return shift;
	}
	
	/// <summary>
	/// Does nothing when the object, the name or a matching widget is missing; MakePixelPerfect
	/// runs after the pivot change so the widget is resized for the new pivot.
	/// </summary>
	public virtual void ChangePivot<T>(GameObject go, string name, UIWidget.Pivot pivot) where T : UIWidget
	{
		if (go == null || string.IsNullOrEmpty (name)) {
			return;
		}
		
		T widget = GameObjectUtils.GetComponentNamed<T> (go, name);
		
		if (widget == null) {
			return;
		}
		
		widget.pivot = pivot;
		widget.MakePixelPerfect ();
	}

	public virtual string[] GetSocialNetworkNames ()
	{
		return new string[] {"Facebook", "Google", "Twitter"};
	}
	
	/// <summary>
	/// Adds a row of buttons for social networks (Facebook, Twitter, Google+.)
	/// </summary>
	/// <param name="gs">Gs.</param>
	/// <param name="go">Go.</param>
	/// <param name="height">Height.</param>
	/// <param name="clickHandler">Click handler.</param>
	public void AddSocialNetworkButtonRow (GameState gs, GameObject go, float height, string clickHandler)
	{	
		float width = 43 * UITools.SC (gs);
		float buttonHeight = 43 * UITools.SC (gs);
		string[] socialNetworks = this.GetSocialNetworkNames();
		
		UIFactory uiFact = new UIFactory ();
		
		float padding = 7 * UITools.SC (gs);
		// Starting one button plus padding left of centre places the three default networks at
		// -50, 0 and 50 with SC 1 (width 43, padding 7).
		float x = -1 * width - padding;
		
		GameObject nextButton = null;
		
		for (int i = 0; i < socialNetworks.Length; i++) {
			string network = socialNetworks [i];
			// An empty clickHandler gives each button its own handler name, such as
			// FacebookButtonHandler; otherwise every button shares the one given.
			string handler = string.IsNullOrEmpty (clickHandler) ? network + "ButtonHandler" : clickHandler;
			
			nextButton = uiFact.Create (gs, "Button", go, network + "Button",
			                        	new Rect (x, height, width, buttonHeight),
			                        	string.Empty, handler,
			                        	network + "Button");
			
			// Stops at the first button that fails to build; buttons already added stay in place.
			if (nextButton == null) {
				break;
			}
			
			x += 1 * width + padding;
		}
	}
	
	public virtual void AddCloseButton (GameState gs, GameObject go, string handler = "")
	{
		if (gs == null || go == null || gs.fact == null || gs.settings == null) {
			return;
		}
		
		UISprite bgSprite = GameObjectUtils.GetComponentNamed<UISprite> (go, "Background");
		if (bgSprite == null) {
			return;
		}
		
		float scale = UITools.SC (gs);
		float padding = 3 * scale;
		float width = 30 * scale;
		// The Background sprite's localScale is used as its size; with SC 1 and a 255-wide
		// background this gives x = 127.5 - 15 - 3 = 109.5.
		float x = bgSprite.transform.localScale.x / 2 - width / 2 - padding;
		// The shift comes from GetUIHeight, not from the height passed to CreateUI, so the button
		// lines up with panels built at GetUIHeight.
		float y = bgSprite.transform.localScale.y / 2 - width / 4 + 2 * UITools.SC (gs) + GetPanelYShift (gs, GetUIHeight (gs)) - padding * 1.5f;
		
		if (string.IsNullOrEmpty (handler)) {
			handler = "CloseButtonHandler";
		}
		
		UIFactory uiFact = new UIFactory ();
		uiFact.Create (gs, "Button", go, "CloseButton",
		               new Rect (x, y, width, width), string.Empty, handler, gs.settings.Find ("UICloseButtonSpriteName"));
	}
	
	public virtual float GetTopUIBarHeight (GameState gs)
	{
		return 38 * UITools.SC (gs);
	}

	public virtual float GetBottomBarUIHeight (GameState gs)
	{
		float bottomBarHeight = 140 * UITools.SC (gs);
		return bottomBarHeight;
	}

	public virtual string GetWidthScale ()
	{
		return "Medium";
	}
	
	public virtual string GetHeightScale ()
	{
		return "Medium";
	}
	
	public virtual string GetPanelTopScale ()
	{
		return "Medium";
	}
	
	public virtual float GetUIHeight (GameState gs)
	{
		// Medium or any unrecognised word keeps 350; for example, Large at SC 2 gives 380 * 2 =
		// 760.
		int height = 350;
		
		string hScale = GetHeightScale ();
		if (hScale == "ExtraSmall") {
			height = 160;
		}  else if (hScale == "VerySmall") {
			height = 260;
		} else if (hScale == "Small") {
			height = 310;	
		} else if (hScale == "Large") {
			height = 380;
		}  else if (hScale == "ExtraLarge") {
			height = 410;
		}
		
		return height * UITools.SC (gs);
	}

	public virtual float GetUIWidth (GameState gs)
	{
		// Medium or any unrecognised word keeps 255, and the result is multiplied by UITools.SC
		// the same way as the height.
		int width = 255;
		
		string wScale = GetWidthScale ();
		if (wScale == "ExtraSmall") {
			width = 210;
		}  else if (wScale == "VerySmall") {
			width = 220;
		} else if (wScale == "Small") {
			width = 230;	
		} else if (wScale == "Large") {
			width = 280;
		}  else if (wScale == "ExtraLarge") {
			width = 300;
		}
		
		return width * UITools.SC (gs);
	}
	
	public virtual float GetPanelTopHeight (GameState gs)
	{
		// Only Small (36) and Large (48) change the 42 default; this height sizes both the top
		// strip and the header label in CreateUI.
		int height = 42;
		string heightScale = GetPanelTopScale ();
		if (heightScale == "Small") {
			height = 36;
		}  else if (heightScale == "Large") {
			height = 48;
		}
		return height * UITools.SC (gs);
	}

	public virtual void ChangeLabelPivot (GameObject go, string labelName, UIWidget.Pivot pivot)
	{
		UILabel label = GameObjectUtils.GetComponentNamed<UILabel> (go, labelName);
		if (label == null) {
			return;
		}
		
		// Turning shrinkToFit off before changing the pivot means the label keeps its own size
		// instead of fitting the widget.
		label.shrinkToFit = false;
		label.pivot = pivot;
		label.MakePixelPerfect ();
	}
	
	/// <summary>
	/// How long are the buttons. This defaults to the UIWidth minus
	/// 40% of the screen scale.
	/// </summary>
	/// <returns>The button width.</returns>
	public virtual float GetButtonWidth (GameState gs)
	{
		return GetUIWidth (gs) - 40f * UITools.SC (gs);
	}

	public virtual	float GetButtonHeight (GameState gs)
	{
		float buttonHeight = 54f;
		float scale = UITools.SC (gs);
		
		// Scale values of exactly 1 and 2 use fixed heights, 54 and 110; any other value scales
		// 54, so 1.5 gives 81.
		if (scale == 1) {
			
			return buttonHeight;
			
		} else if (scale == 2) {
			
			return 110f;
			
		}
		
		return buttonHeight * scale;
	}

	public virtual float GetScreenButtonScale (GameState gs)
	{
		// Both tests return 2: a screen at least BigScreenMinHeight tall, or one at least MidWidth
		// by MidHeight; anything smaller gets 1.
		if (ScreenInfo.height >= UITools.BigScreenMinHeight) {
			return 2;
		} else if (ScreenInfo.width >= UITools.MidWidth && ScreenInfo.height >= UITools.MidHeight) {
			return 2;
		}

		return 1;
	}
	
	public virtual Rect GetNextButtonRect (GameState gs)
	{
		float width = GetButtonWidth (gs);
		float height = GetButtonHeight (gs);
		float uiHeight = GetUIHeight (gs);
		float x = 0;
		
		// Each new button goes below the ones already added.
		float y = uiHeight / 2.0f - this.GetPanelTopHeight (gs) - height + 15 * UITools.SC (gs) - this.NumButtons * (height + 5) + GetPanelYShift(gs, uiHeight);

		// Counting after computing y puts the first call at row zero.
		this.NumButtons++;
		
		return new Rect (x, y, width, height);
	}

	public virtual	float GetLabelHeight (GameState gs)
	{
		return 30f * UITools.SC (gs);
	}
	
	public virtual	float GetInputHeight (GameState gs)
	{
		return this.GetLabelHeight (gs) + 5f * UITools.SC (gs);
	}

	protected Rect GetNextLabelRect (GameState gs)
	{
		float width = GetButtonWidth (gs);
		float height = GetLabelHeight (gs);
		float uiHeight = GetUIHeight (gs);
		float x = 0;
		
		// Each new label goes below the ones already added.
		float y = uiHeight / 2.0f - this.GetPanelTopHeight (gs) - 20 * UITools.SC (gs) - this.numLabels * height;
		
		this.numLabels++;
		
		return new Rect (x, y, width, height);
	}

	/// <summary>
	/// Adds the up and down arrows to allow users to scroll within a list.
	/// </summary>
	/// <param name="gs">Gs.</param>
	/// <param name="height">Height.</param>
	public void AddUpDownArrows (GameState gs, float height)
	{
	}
}
