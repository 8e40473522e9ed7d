using UnityEngine;

/// <summary>
/// Help menu: a support button with a message label, a contest rules button, and a how-to-play
/// button.
/// </summary>
public class SluggerUIGenHelp : BaseUIGen {
  public SluggerUIGenHelp() {} // ctor

  public override string GetWidthScale() {
    return "Medium";
  } // GetWidthScale

  public override string GetHeightScale() {
    return "Small";
  } // GetHeightScale

  public override string GetPanelTopScale() {
    return "Medium";
  } // GetPanelTopScale

  public override GameObject CreateUI(Domain.GameState gs,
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

    // we need to convert from 320x480 iphone space to our own
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);

    // adjusts for if user doesn't have enough info for UI with the buttons, textbox, etc.
    float yShift = GetPanelYShift(gs, height);

    float startX = 0.0f;
    // yShift is added before scaling, so it is scaled too. yShift 10 at scale 2 gives 150.
    float startY = (65.0f + yShift) * platformScale;
    float buttonsWidth = 245.0f * platformScale;
    float buttonHeight = GetButtonHeight(gs);

    // Downward gaps: 48 scaled units to the support text, 53 to the rules button, 71 to the
    // how-to-play button.
    float app_y = 71.0f * platformScale;
    float com_y = 48.0f * platformScale;
    float cn_y = 53.0f * platformScale;

    // HelpScreenHandler goes on go, not on panelGO.
    go.AddComponent<HelpScreenHandler>();
    // support
    obj = factory.Create(gs, "Button", go, "SupportButton",
                         new Rect(startX, startY, buttonsWidth, buttonHeight),
                         "Email Support", "SupportButtonHandler");
    startY = startY - com_y;
    // support message text
    obj = factory.Create(gs, "Label", go, "SupportText",
                         new Rect(startX, startY, buttonsWidth - 20f*platformScale, buttonHeight),
                         "");

    // contest rules/TOS
    startY = startY - cn_y;
    obj = factory.Create(gs, "Button", go, "TOSButton",
                         new Rect(startX, startY, buttonsWidth, buttonHeight),
                         "Contest Rules", "TOSButtonHandler");

    // how to play
    startY = startY - app_y;
    obj = factory.Create(gs, "Button", go, "HowToPlayButton",
                         new Rect(startX, startY, buttonsWidth, buttonHeight),
                         "How To Play", "ButtonScreenNameHandler");
    // Only a failure of the last button returns null.
    if (obj == null) {
      return null;
    }
    return go;
  } // CreateUI
} // SluggerUIGenHelp
