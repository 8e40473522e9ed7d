using UnityEngine;

/// <summary>
/// Email or screen-name input, a status label for the reset result, and a send button, stacked
/// downward.
/// </summary>
public class SluggerUIGenForgotPassword : BaseUIGen {
  public SluggerUIGenForgotPassword() {} // ctor

  public override string GetWidthScale() {
    return "Small";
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

    // we need to convert from 320x480 iphone space to our current desktop space
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);

    // Every widget shares this x offset of 50 scaled units.
    float startX = 50.0f * platformScale;
    float startY = 0.0f;
    float contentHeight = GetInputHeight(gs);
    // Input and status label take 95% of the dialog width, for example 285 units for a 300-unit
    // dialog.
    float contentWidth = width * 0.95f;


    // INPUT: email
    obj = factory.Create(gs, "Input", go, "EmailInput",
                         new Rect(startX, startY,
                                  contentWidth, contentHeight),
                         "Email or Screen Name"); // default text
    // TEXT AREA: reset password results
    startY = startY - contentHeight;
    // Placed one input height below the input. The text starts empty so results can be written in
    // later.
    obj = factory.Create(gs, "Label", go, "StatusText",
                         new Rect(startX, startY,
                                  contentWidth, contentHeight),
                         "");
    // BUTTON: reset password
    contentWidth = GetButtonWidth(gs);
    contentHeight = GetButtonHeight(gs);
    // The button steps down by an input height, not a button height, below the status label.
    startY = startY - GetInputHeight(gs);
    obj = factory.Create(gs, "Button", go, "ForgotPasswordButton",
                         new Rect(startX, startY,
                                  contentWidth, contentHeight),
                         "Send Reset Email", "ForgotPasswordButtonHandler");
    // Only a failure of the button returns null.
    if (obj == null) {
      return null;
    }
    return go;
  } // CreateUI
} // SluggerUIGenForgotPassword
