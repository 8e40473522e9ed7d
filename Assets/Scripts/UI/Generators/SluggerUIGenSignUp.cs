/*
 * Builds the sign-up form: screen name, email and password inputs, a status line for errors,
 * stay-logged-in and age checkboxes with their labels, a sign-up button and a terms button. Layout
 * runs top to bottom from one y value that each step subtracts from, so moving or resizing one
 * control shifts every control below it. The panel gets a TabInputAccelerator, which makes Tab
 * move selection to the next UIInput found under the root.
 */
using Domain;
using Common;
using UnityEngine;

public class SluggerUIGenSignUp : BaseUIGen
{
	public SluggerUIGenSignUp() {}

	public override string GetWidthScale()				{ return "Small"; }
	public override string GetHeightScale()				{ return "Small"; }
	public override string GetPanelTopScale()			{ return "Medium"; }

	public override GameObject CreateUI(GameState gs, string name, string header, float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		// NULL CHECKS;
		if (gs == null || string.IsNullOrEmpty(name))
			return null;

		// headerPivot is not passed on, so the header starts centred and is only moved to the left
		// pivot below.
		GameObject a = base.CreateUI(gs, name, header, height, width, layerName);	// don't want the dude;
		if (a == null)
			return null;

		GameObject p = UITools.GetPanel(a);
		if (p == null)
			return null;

		// CREATE FACTORY;
		var factory = new UIFactory();
		UILabel labl = null;

		p.AddComponent<TabInputAccelerator>();	// add input behavior;

		float yPosShift = GetPanelYShift(gs, height);
		AddCloseButton(gs, a, string.Empty);

		// header a bit further left;
		ChangeLabelPivot(a, "Header", UIWidget.Pivot.Left);


		// new V 1.2.0 - 7/29/2014 -> moved controls further down; gui in NICE so added extra space between labels and inputs;
		// new V 1.2.0 - 12/9/2014 BACK  -> moved controls further down to clear up header title space;

		// INPUTS / LABELS;

		GameObject c = null;
		float scale = UITools.SC(gs);
		float yPos = 90f * UITools.SC(gs) + yPosShift;
		float xPos = 0f;
		float labelWidth = width * 0.95f;
		float inputHeight = GetInputHeight(gs);
		// Inputs are one input height plus 3*scale apart: with a 30-high input at scale 1 and no
		// shift, they sit at 90, 57 and 24.
		float adjust = inputHeight + 3f*UITools.SC(gs);
		c = factory.Create(gs, "Input", a, "1ScreenNameInput", new Rect(xPos, yPos, labelWidth, inputHeight), "Screen Name:");
		yPos -= adjust;
		c = factory.Create(gs, "Input", a, "2EmailInput", new Rect(xPos, yPos, labelWidth, inputHeight), "Your Email:");
		yPos -= adjust;
		c = factory.Create(gs, "Input", a, "3PasswordInput", new Rect(xPos, yPos, labelWidth, inputHeight), "Password:");
		UIInput pw = GameObjectUtils.GetComponentNamed<UIInput>(a, "3PasswordInput");
		if (pw != null)
			pw.isPassword = true;

		yPos -= (GetButtonHeight(gs) / 2f + 1f*scale);
		c = factory.Create(gs, "Label", a, "StatusText", new Rect(0f, yPos, width * 0.85f, 40f * UITools.SC(gs)), string.Empty, string.Empty);
		ChangeLabelPivot(a, "StatusText", UIWidget.Pivot.Left);
		labl = GameObjectUtils.GetComponentNamed<UILabel>(c, "StatusText");
		if (labl != null)
		{
			labl.OverrideScale = 0.65f;
			// The status line starts empty and is drawn small and in the error colour.
			labl.color = UITools.ErrorColor;
			labl.MakePixelPerfect();
		}

		// 2 checkboxes;
		float labelTargetX = width * 0.75f;
		float signUpButtonWidth = 0.7f * width;
		float boxHeight  = GetButtonHeight(gs);
		float labelTargetY = (yPos - 22f*scale);

		Rect keepLabRect = new Rect(-10f*scale, labelTargetY, labelTargetX * 0.65f, 40f * scale);
		c = factory.Create(gs, "Label", a, "KeepText", keepLabRect, "Stay logged in");

		float ySpacing = 30f*scale;
		float screenWidth = GetUIWidth(gs);
		float checkboxSize = 36f*UITools.SC(gs);
		float checkOffset = 6f*UITools.SC(gs);
		// Boxes are aligned to the left edge of the full UI width, inset by half a box plus
		// 6*scale, while their labels are placed relative to the panel centre.
		float checkboxX = -screenWidth/2f + checkboxSize/2f + checkOffset;
		float checkboxY = keepLabRect.y + 1f*scale;
		c = factory.Create(gs, "Checkbox", a, "KeepLoggedIn", new Rect(checkboxX, checkboxY-1f*scale, checkboxSize, checkboxSize), string.Empty, "KeepPlayingButtonHandler");
		UICheckbox box = c.GetComponent<UICheckbox>();
		if (box != null)
			box.Set(true);

		labelTargetY -= ySpacing;
		Rect over18LabRect = new Rect(-5f*scale, labelTargetY, labelTargetX * 0.7f, 40f * scale);
		c = factory.Create(gs, "Label", a, "Over18Text", over18LabRect, "I am at least 18", string.Empty, string.Empty);

		// The second checkbox row is 30*scale below the first, matching the label step above.
		checkboxY -= ySpacing;
		c = factory.Create(gs, "Checkbox", a, "Over18Box", new Rect(checkboxX, checkboxY-1f*scale, checkboxSize, checkboxSize));
		box = GameObjectUtils.GetComponentNamed<UICheckbox>(c, "Over18Box");
		if (box != null)
			box.Set(false);

		// The sign-up button's centre is half a button plus 14*scale below the age box's y.
		yPos = checkboxY - 14f*scale - GetButtonHeight(gs)/2f;	// counts for skews of boxes;
		c = factory.Create(gs, "Button", a, "SignUpButton", new Rect(0f, yPos, signUpButtonWidth, boxHeight), "Play Now!", "SignUpButtonHandler");

		string rules = "I have read and agree to the Privacy Policy and\nContest Rules of WELRATIXCardSlugger TM";
		yPos -= (8f*scale + GetButtonHeight(gs)/2f);
		c = factory.Create(gs, "Button", a, "TOSButton", new Rect(0f, yPos, width, boxHeight), rules, "TOSButtonHandler", "None");
		UILabel lbl = GameObjectUtils.GetComponentNamed<UILabel>(c, string.Empty);
		if (lbl != null)
		{	// new V 1.2.8 - 9/9/2014 - shouldn't make this over 2 lines;
			lbl.maxLineCount = 2;
			lbl.MakePixelPerfect();
		}

		return a;
	}
}
