/*
 * Builds a dialog that asks whether to continue the current game or start a new one, with a
 * six-line message above two stacked buttons. Every position steps down from one startY by
 * multiples of the button height. The dialog is returned only if the last button is created.
 */
using UnityEngine;

public class SluggerUIGenContinueGame : BaseUIGen {
  public SluggerUIGenContinueGame() {} // ctor

  public override string GetWidthScale() {
    return "Medium";
  } // GetWidthScale

  public override string GetHeightScale() {
    return "Small";
  } // GetHeightScale

  public override string GetPanelTopScale() {
    return "Medium";
  } // GetPanelTopScale

  public override GameObject CreateUI(
    Domain.GameState gs,
    string name,
    string header,
    float height,
    float width,
    string layerName = "",
    UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if ((gs == null) || string.IsNullOrEmpty(name)) {
      return null;
    } // if

    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, UIWidget.Pivot.Center);
    if (go == null) {
      return null;
    } // if
    GameObject panelGO = UITools.GetPanel(go);
    if (panelGO == null) {
      return null;
    } // if

    UIFactory factory = new UIFactory();
    GameObject obj = null;

    AddCloseButton(gs, go);

    // we need to convert from 320x480 iphone space to our current desktop space
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);

    float startX = 0f;
    // Layout runs top-down from 47 × scale.
    float startY = 47.0f * platformScale;
    float buttonWidth = GetButtonWidth(gs);
    float buttonHeight = GetButtonHeight(gs);

    // string
    string msg = "Would you like to continue\n" +
                 "your game or start a new one?\n" +
                 "If you start a new game, then\n" +
                 "all statistics for this game\n" +
                 "will be calculated as if all\n" +
                 "remaining pitches are outs.";
    // The message label uses the button's width and height as its rect rather than a size of its
    // own.
    obj = factory.Create(
                         gs, "Label", go, "ContinueText",
                         new Rect(
                          startX, startY,
                          buttonWidth, buttonHeight),
                         msg);
    // With a button height of 40 at scale 1 the message is at 47, Continue at 47 - 68 = -21 and
    // New Game at -21 - 47.2 = -68.2.
    startY -= buttonHeight * 1.7f;

    obj = factory.Create(gs, "Button", go, "ContinueButton",
                         new Rect(startX, startY, buttonWidth, buttonHeight),
                         "Continue Game", "ContinueGameButtonHandler");
    startY -= buttonHeight*1.18f; 

    obj = factory.Create(gs, "Button", go, "NewGameButton",
                         new Rect(startX, startY, buttonWidth, buttonHeight),
                         "Start New Game", "ButtonScreenNameHandler");
    // Only the New Game button is checked; if it fails, null is returned even though the panel was
    // already built.
    if (obj == null) {
      return null;
    }
    return go;
  } // CreateUI
} // SluggerUIGenContinueGame
