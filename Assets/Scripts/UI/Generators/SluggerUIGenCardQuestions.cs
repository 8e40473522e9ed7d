/*
 * Builds the card-question game screen on top of the BaseUIGen panel, always on
 * CardQuestionsLayer, and then hides the base background. It attaches CardQuestionsHandler and
 * CardImageHandler to the panel and creates the pitch button, a left column of menu, options and
 * logout icons, a right column of social icons, sound and help icons near the bottom, and a grid
 * of answer, tick, cross and result widgets for each answer. Next come the category badge, the
 * Play Again and Challenge buttons, a results image, and the card image and mask. Most widgets are
 * switched off with UITools.SetActive right after creation. Returns null if the GameState, name,
 * base UI, panel, CardGameData, main menu button or results image is missing.
 */
using System;
using Domain;
using UnityEngine;

using Domain.CardGame;


public class SluggerUIGenCardQuestions : BaseUIGen
{
	public SluggerUIGenCardQuestions()
	{
	}
	
	public override GameObject CreateUI (GameState gs, string name, string header,
	                                     float height, float width, string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center)
	{
		if (gs == null || string.IsNullOrEmpty (name)) {
			return null;
		}
		
		// The caller's layerName is not used; this screen always goes on CardQuestionsLayer.
		GameObject newUI = base.CreateUI (gs, name, header, height, width, "CardQuestionsLayer", headerPivot);
		if (newUI == null) {
			return null;
		}
		
		GameObject panel = UITools.GetPanel (newUI);
		
		if (panel == null) {
			return null;
		}
		
		// Move the UI up a bit.
		panel.transform.localPosition = new Vector3 (panel.transform.localPosition.x, panel.transform.localPosition.y, panel.transform.localPosition.z - 2);
		
		UIFactory uiFact = new UIFactory ();
		GameObject go = null;
		
		// Ensure we have a database.
		CardGameData data = (gs.data as CardGameData);
		if (data == null) {
			return null;
		}
		
		// hide the general background and show our own.
		UITools.SetActive (newUI, "Background", false);
		
		float scale = UITools.SC (gs);

		// Add the pitch button so we can smash it with the bat.
		panel.AddComponent<CardQuestionsHandler> ();
		panel.AddComponent<CardImageHandler> ();

		//****************
		// Pitch Button
		//****************

		float bottomBar = -ScreenInfo.height / 2 + GetBottomBarUIHeight (gs) - GetButtonHeight (gs) / 2 - 13 * scale;
		float pitchWidth = 100 * scale;
		float pitchHeight = GetButtonHeight(gs);
		
		uiFact.Create (gs, "Button", newUI,
		               UnityCardGameUIHandler.PitchButton, new Rect (0, bottomBar, pitchWidth, pitchHeight),
		               "Pitch", "PitchHandler");
		UITools.SetActive (newUI, UnityCardGameUIHandler.PitchButton, false);

		//****************
		// Next Question Button
		//****************
		float screenWidth = ScreenInfo.width;
		float screenHeight = ScreenInfo.height;
		float scaleBtn = GetScreenButtonScale (gs);

		// Icons are 30 wide at button scale 1 and a fixed 64 at scale 2.
		float bWidth = 30 * scaleBtn;
		if (scaleBtn > 1) {
			bWidth = 64;
		}

		string imgSuffix = UITools.GetButtonFileSuffix (gs);

		float padding = 2 * scale;
		// Top-right corner for the social column; on a 960 x 640 screen with SC 1 this gives x =
		// 480 - 15 - 2 = 463 and y = 320 - 15 - 4 = 301, and ySmall steps rows 29 apart.
		float x = screenWidth / 2 - bWidth / 2 - padding;
		float y = screenHeight / 2 - bWidth / 2 - 2 * padding;
		float ySmall = bWidth - 1 * scale;

		// Save the coordinates of the first button.
		float firstButtonY = y;
		float firstButtonX = x;

		// The left column starts yOffset below the top edge, 59 or 135 depending on scale; at 640
		// high and SC 1 this gives 320 - 59 - 15 - 2 - 3 = 241.
		float yOffset = 59;
		if (scale > 1) {
			yOffset = 135;
		}

		y = ScreenInfo.height / 2 - yOffset - bWidth / 2 - padding - 3 * scale;
		x = -ScreenInfo.width / 2 + bWidth / 2 + padding;
		float xMainMenu = x;

		go = uiFact.Create (gs, "Button", newUI,
		                    UnityCardGameUIHandler.MainMenuButton, new Rect (x, y, bWidth, bWidth),
		                    string.Empty, "LeaveGameScreenHandler", "HomeButton"+imgSuffix);
		if (go != null) {
			Vector3 pos = go.transform.localPosition;
			go.transform.localPosition = new Vector3 (pos.x, pos.y, -75);
		}
		
		UITools.SetActive (newUI, UnityCardGameUIHandler.MainMenuButton, false);

		y = y - ySmall;

		// Only the main menu button is required; failures of the options and logout buttons below
		// are not checked.
		if (go == null) {
			return null;
		}

		go = uiFact.Create (gs, "Button", newUI,
		               UnityCardGameUIHandler.SecondaryMenuButton, new Rect (x, y, bWidth, bWidth),
		               string.Empty, "ButtonScreenNameHandler", "OptionsButton"+imgSuffix);
		
		UITools.SetActive (newUI, UnityCardGameUIHandler.SecondaryMenuButton, false);

		y = y - ySmall;

		// LOGOUT BUTTON
		go = uiFact.Create (gs, "Button", newUI,
		                    UnityCardGameUIHandler.LogoutButton, new Rect (x, y, bWidth, bWidth),
		                    string.Empty, "LogoutButtonHandler", "LogoutButton"+imgSuffix);
		
		UITools.SetActive (newUI, UnityCardGameUIHandler.LogoutButton, false);

		string[] names = new string[] {"Facebook", "Google", "Twitter"};
		y = y - ySmall;
		string network = string.Empty;

		// These on the right side in alphabetical order.
		y = firstButtonY;
		x = firstButtonX;
		for (int j = 0; j < names.Length; j++) {
			network = names [j];
			string handlerName = network + "ButtonHandler";
			go = uiFact.Create (gs, "Button", newUI, network + "Button",
			                    new Rect (x, y, bWidth, bWidth),
			                    string.Empty, handlerName, network + "Button" + imgSuffix);
			
			if (go != null) {
				Vector3 pos = go.transform.localPosition;
				go.transform.localPosition = new Vector3 (pos.x, pos.y, -75);
			}
			
			y = y - ySmall;
			UITools.SetActive (newUI, network + "Button", false);
		}

		// Sound and help share one row 10 scale units above bottomBar, in the left and right icon
		// columns.
		float y2 = bottomBar + 10 * scale;

		go = uiFact.Create (gs, "Button", newUI, UnityCardGameUIHandler.SoundButton,
		                    new Rect (xMainMenu, y2, bWidth, bWidth),
		                    string.Empty, "SoundButtonHandler", "SoundOn" + imgSuffix);

		if (go != null) {
			Vector3 pos = go.transform.localPosition;
			go.transform.localPosition = new Vector3 (pos.x, pos.y, -75);
		}

		UITools.SetActive (newUI, UnityCardGameUIHandler.SoundButton, false);

		go = uiFact.Create (gs, "Button", newUI, UnityCardGameUIHandler.HelpButton,
		                    new Rect (firstButtonX, y2, bWidth, bWidth),
		                    string.Empty, "ButtonScreenNameHandler", "HelpButton" + imgSuffix);

		if (go != null) {
			Vector3 pos = go.transform.localPosition;
			go.transform.localPosition = new Vector3 (pos.x, pos.y, -75);
		}

		UITools.SetActive (newUI, UnityCardGameUIHandler.HelpButton, false);

		//****************
		// ANSWERS
		//****************
		float gridSpacing = 5 * scale;
		// Each answer is about half the screen wide: at SC 1 on a 960-wide screen, 480 - 5 = 475.
		width = ScreenInfo.width / 2 - gridSpacing * scale;
		if (scale > 1) {
			width = width - (scale - 1) * 5;
		}

		// Height is 52 at SC 1 and grows by 85 percent per extra scale unit, so SC 2 gives 52 +
		// 44.2 = 96.2.
		height = 52f;
		if (scale > 1) {
			height = height + (scale - 1) * height * 0.85f;
		}

		// On a 640-high screen at SC 1, rows are 42 apart and the first pair sits at -320 + 52 + 8
		// = -260.
		float incY = height - 10 * scale;
		float lowY = -ScreenInfo.height / 2 + height * 1.0f + 8 * scale;

		if (scale > 1) {
			incY += 8 * (scale - 1);
			lowY += 5 * (scale-1);
		}

		float c = 0;
		float r = 0;

		// The answer columns sit at plus and minus a quarter of the screen width; at 960 wide and
		// SC 1 that is ±243.
		float answerColumnX = ScreenInfo.width / 4 + 3 * scale;
		if (scale > 1) {
			answerColumnX = answerColumnX - 12 * (scale - 1);
		}

		// Pass i = 0 builds the answer buttons, 1 the ticks, 2 the crosses, and 3 the result
		// labels and backgrounds; every pass covers all AnswersPerQuestion answers.
		for (int i = 0; i < 4; i++) {
			for (int j = 0; j < data.AnswersPerQuestion; j++) {
				c = answerColumnX;

				// Anything that's odd goes on the right.
				if (j % 2 == 1) {
					c = -c;
				}

				// Integer division pairs answers into rows: j 0 and 1 share lowY, while j 2 and 3
				// sit incY below it.
				r = lowY - incY * (j / 2);
				float h = height;

				if (scale > 1) {
					h -= (scale - 1) * 5;
				}

				// In landscape, answers are capped at a third of the screen width.
				if (ScreenInfo.width > ScreenInfo.height) {
					width = Math.Min(width, ScreenInfo.width / 3);
				}

				Rect pos = new Rect (c, r, width, h);

				if (i == 0) {
					// Answer buttons.
					name = UnityCardGameUIHandler.AnswerPrefix + j;
					float k = .7f;
					// The label scale is 0.7 on narrow screens and 0.9 when the width is at least
					// 90 percent of the height; dividing lineWidth by k squared (0.49 for 0.7)
					// widens the wrap to match.
					if (ScreenInfo.width >= ScreenInfo.height * 0.9f) {
						k = 0.9f;
					}

					go = uiFact.Create (gs, "Button", newUI, name,
					                    pos, string.Empty, "AnswerQuestionHandler",
					                    string.Empty, Color.clear, UIWidget.Pivot.Center, string.Empty, "Normal");

					UILabel label = GameObjectUtils.GetComponentNamed<UILabel> (go, string.Empty);
					if (label != null) {
						label.OverrideScale = k;
						label.lineWidth = (int)(label.lineWidth / (k*k));
						label.shrinkToFit = true;
						label.MakePixelPerfect ();
					}
				}

				// Move the correct and incorrect images down a bit.
				pos = new Rect (c, r + 2 * scale, width, h);
				if (i == 1) {
					// Correct button
					float imgWidth = 116 * scale;
					float imgHeight = 49 * scale;
					Rect imgRect = new Rect (pos.x, pos.y, imgWidth, imgHeight);

					name = UnityCardGameUIHandler.CorrectPrefix + j;
					go = uiFact.Create (gs, "Sprite", newUI, name, imgRect,
					                    string.Empty, string.Empty, "MainMenu_CheckMark Filled");
				}

				if (i == 2) {
					// Incorrect button
					float imgWidth = 58 * scale;
					float imgHeight = 58 * scale;
					Rect imgRect = new Rect (pos.x, pos.y, imgWidth, imgHeight);

					name = UnityCardGameUIHandler.IncorrectPrefix + j;
					go = uiFact.Create (gs, "Sprite", newUI, name, imgRect,
					                    string.Empty, string.Empty, "MainMenu_X Filled");
				}

				if (i == 3) {
					// Result text
					name = UnityCardGameUIHandler.ResultsLabelPrefix + j;
					float buttonHeight = 40;
					// Result rows step by 40 scale units per answer pair rather than incY.
					float textY = lowY + 13 * scale - buttonHeight * scale * (j / 2);

					float pad = 5 * scale;
					float xShift = 0;
					// The padding is 5 scale units by default, 5 percent of the width above SC 1,
					// and 10 percent on wider SC 1 screens; at 960 wide this gives pad 96, even
					// answers at x = -288, and text 379 wide.
					if (scale > 1) {
						pad = ScreenInfo.width * 0.05f;
					} else if (ScreenInfo.width > 400) {
						// Only used for Android.
						pad = ScreenInfo.width * 0.10f;
					}
					if (j % 2 == 0) {
						xShift = -ScreenInfo.width / 4 - pad / 2;
					} else {
						xShift = ScreenInfo.width / 4 + pad / 2;
					}
					float textHeight = pos.height;
					float textWidth = ScreenInfo.width / 2 - pad - 5 * scale; 
					float shiftYUp = 23 * scale;
					// shiftYUp trims the background's height; at SC 1 on a 960-wide screen it is
					// 26, so a 52-high answer gets a 26-high background.
					if (scale <= 1 && ScreenInfo.width >= 400) {
						shiftYUp += 3 * scale;
					}

					pos = new Rect (xShift, textY, textWidth, textHeight);

					go = uiFact.Create (gs, "Label", newUI, name, pos,
					                    string.Empty, string.Empty, string.Empty,
					                    default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);

					UILabel label = GameObjectUtils.GetComponentNamed<UILabel> (go, name);
					if (label != null) {
						label.OverrideScale = 0.6f;
						// ChangeLabelPivot also turns shrinkToFit off and left-aligns the label
						// text.
						ChangeLabelPivot (newUI, name, UIWidget.Pivot.Left);
						label.MakePixelPerfect ();
					}

					// The background and the result value sit 40 / 2.2, about 18.2 scale units,
					// below the result caption.
					textY = textY - buttonHeight / 2.2f * scale;
					name = UnityCardGameUIHandler.ResultsBGPrefix + j;
					pos = new Rect (xShift, textY, textWidth, textHeight - shiftYUp);

					// Add a background.
                    go = uiFact.Create(gs, "Sprite", newUI, name, pos,
                                          string.Empty, string.Empty, "CheckBoxBG");

					float labelScale = 0.8f;
					name = UnityCardGameUIHandler.ResultsPrefix + j;
                    pos = new Rect(xShift, textY, textWidth, textHeight);

                    go = uiFact.Create(gs, "Label", newUI, name, pos, string.Empty, string.Empty,
                                   string.Empty, Color.black, UIWidget.Pivot.Center, string.Empty, string.Empty);

					label = GameObjectUtils.GetComponentNamed<UILabel>(go, name);
					if (label != null) {
						label.OverrideScale = labelScale;
						label.shrinkToFit = true;
						label.lineWidth = (int)(label.lineWidth / (labelScale*labelScale));
					}
				}


			}
		}

		// Hide all of the buttons for now.
		for (int j = 0; j < data.AnswersPerQuestion; j++) {
			name = UnityCardGameUIHandler.AnswerPrefix + j;
			UITools.SetActive (newUI, name, false);
			
			name = UnityCardGameUIHandler.CorrectPrefix + j;
			UITools.SetActive (newUI, name, false);

			name = UnityCardGameUIHandler.IncorrectPrefix + j;
			UITools.SetActive (newUI, name, false);

			name = UnityCardGameUIHandler.ResultsPrefix + j;
			UITools.SetActive (newUI, name, false);

			name = UnityCardGameUIHandler.ResultsBGPrefix + j;
			UITools.SetActive (newUI, name, false);

			name = UnityCardGameUIHandler.ResultsLabelPrefix + j;
			UITools.SetActive (newUI, name, false);
		}

		//****************
		// Category, including flag.
		//****************

		float catWidth = 126 *	scale;
		float catHeight = 38 * scale;
		float catY = bottomBar + 5 * scale;
		// The badge sits 5 scale units above bottomBar, 3 higher at SC 1 or below, and 7 scale
		// units lower in landscape.
		if (scale <= 1) {
			catY += 3;
		}
		if (ScreenInfo.width > ScreenInfo.height) {
			catY -= 7 * scale;
		}
		Rect catLoc = new Rect (0, catY, catWidth, catHeight);

		uiFact.Create (gs, "Sprite", newUI, UnityCardGameUIHandler.CategoryBG, catLoc,
		               string.Empty, string.Empty, "WhiteButton");

		float catTextWidth = 100 * scale;
		// The category text is shifted 16 scale units left inside the 126-wide badge and starts
		// with the text Manufacturer.
		go = uiFact.Create (gs, "Label", newUI, UnityCardGameUIHandler.CategoryText,
		                    new Rect (-16 * scale, catY, catTextWidth, catHeight), "Manufacturer",
		                    string.Empty, string.Empty, Color.black,
		                    UIWidget.Pivot.Center, string.Empty, string.Empty);

		//****************
		// Play Again
		//****************

		uiFact.Create (gs, "Button", newUI, UnityCardGameUIHandler.PlayAgainButton,
		               new Rect (0, catY + -5 * scale, GetButtonWidth (gs), GetButtonHeight(gs)),
		               "Play Again", "PlayAgainButtonHandler");
		UITools.SetActive (newUI, UnityCardGameUIHandler.PlayAgainButton, false);

		uiFact.Create (gs, "Button", newUI, UnityCardGameUIHandler.ChallengeFriendButton,
		               new Rect (0, (catY + -5 * scale) + GetButtonHeight(gs) + 10 * scale,
		                         GetButtonWidth (gs), GetButtonHeight(gs)),
		               "Challenge", "ButtonScreenNameHandler");
		UITools.SetActive (newUI, UnityCardGameUIHandler.ChallengeFriendButton, false);


		// Adjust text sizes a touch.
		UILabel catLabel = GameObjectUtils.GetComponentNamed<UILabel> (newUI, UnityCardGameUIHandler.CategoryText);
		if (catLabel != null) {
			catLabel.OverrideScale = 0.85f;
			catLabel.MakePixelPerfect();
		}

		// Hide them for now.
		UITools.SetActive (newUI, UnityCardGameUIHandler.CategoryBG, false);
		UITools.SetActive (newUI, UnityCardGameUIHandler.CategoryText, false);

		// ResultImageHandler goes in the same argument slot that the button calls use for their
		// handler.
		go = uiFact.Create (gs, "Sprite", newUI, UnityCardGameUIHandler.ResultsImage,
		                    new Rect (0, 0, 50, 50),
		                    string.Empty, "ResultImageHandler");

		if (go == null) {
			return null;
		}

		go = uiFact.Create (gs, "Texture", newUI, "CardImage", 
		                    new Rect (0, 0, 25, 25));
		// go now refers to CardMask, and only it is configured below; CardImage is created without
		// a null check.
		go = uiFact.Create (gs, "Texture", newUI, "CardMask", new Rect (0, 0, 25, 25));

		// Resources.Load yields null when no CardStripeMask asset exists, leaving the mask with no
		// texture; alpha 0 keeps the mask invisible at first.
		Texture cardStripeMask = Resources.Load("CardStripeMask") as Texture;
		UITexture tex = GameObjectUtils.GetComponentNamed<UITexture>(go, "CardMask");
		if (tex != null) {
			tex.mainTexture = cardStripeMask;
			tex.shader = Shader.Find("Unlit/Transparent Colored");
			tex.alpha = 0;
			tex.MakePixelPerfect();
		}

		return newUI;
	}
}
