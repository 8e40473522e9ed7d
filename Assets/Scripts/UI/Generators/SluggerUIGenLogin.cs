using Common;
using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class.
/// </summary>
public class SluggerUIGenLogin : BaseUIGen {
  #region Overrides
  public SluggerUIGenLogin() {
  }
  public override string GetWidthScale() {
    return "Small";
  }
  public override string GetHeightScale() {
    return "Small";
  }
  public override string GetPanelTopScale() {
    return "Medium";
  }
  /// <summary>
  /// Login dialog, from the top down: email, password, status, forgot-password, keep-logged-in, log
  /// in, then the sign-up prompt and button. Each y follows from the one above, so inserting or
  /// reordering a field moves everything below it.
  /// </summary>
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    // Center is passed whatever headerPivot is given, and the header is switched to left just
    // after.
    GameObject uiObj = base.CreateUI(gs, name, header,
        height, width, layerName, UIWidget.Pivot.Center);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    float yShift = GetPanelYShift(gs, height);

    // Build the UI, but change the title pivot to left.
    this.ChangeLabelPivot(uiObj, "Header", UIWidget.Pivot.Left);

    GameObject obj = null;

    // Handle scaling logic.
    float sc = UITools.SC(gs);

    // Handle Tab input on the web version functionality.
    var tabber = panel.AddComponent<TabInputAccelerator>();

    // Place fields on the panel.
    float yPosition = 90 * UITools.SC(gs) + (yShift / 1.0f);
    float xPosition = 00f;
    float fieldWidth = width * 0.95f;
    float inputHeight = this.GetInputHeight(gs);
    // Add back the separation between fields that is usually inserted.
    float fieldDy = inputHeight + 3f * UITools.SC(gs);

    // Email.
    obj = factory.Create(gs, "Input", uiObj, "1EmailInput",
        new Rect(xPosition, yPosition, fieldWidth, inputHeight),
        "Email:");

    // Password.
    yPosition -= fieldDy;
    obj = factory.Create(gs, "Input", uiObj, "2PasswordInput",
        new Rect(xPosition, yPosition, fieldWidth, inputHeight),
        "Password:");
    // Set the password flag for the input to be masked.
    UIInput input = GameObjectUtils.GetComponentNamed<UIInput>(uiObj, "2PasswordInput");
    if (input != null) {
      input.isPassword = true;
    }

    // Login status flag. Small separation for skewed regular labels.
    yPosition -= fieldDy * 0.7f;
    obj = factory.Create(gs,  "Label", uiObj, "StatusText",
          new Rect(0f, yPosition, width * 0.9f, 40f * UITools.SC(gs)), string.Empty);
    this.ChangeLabelPivot(uiObj, "StatusText", UIWidget.Pivot.Left);
    UILabel lblStatus = GameObjectUtils.GetComponentNamed<UILabel>(obj, "StatusText");
    if (lblStatus != null) {
      lblStatus.OverrideScale = 0.65f;
      lblStatus.color = UITools.ErrorColor;
      lblStatus.MakePixelPerfect();
    }

    // Forgot password button.
    yPosition -= 20f * sc;
    obj = factory.Create(gs, "Button", uiObj, "ForgotPasswordButton",
          new Rect(0f, yPosition, width * 1.04f, 40f * UITools.SC(gs)),
          "Forgot password for above login?", "ForgotPasswordButtonHandler", "None");

    // Keep logged in flag with checkbox.
    float buttonWidth = 0.70f * width;
    float buttonHeight = this.GetButtonHeight(gs);
    // The drawn button height shrinks 5 units per unit of scale above 1, so sc 2 gives 5 less.
    if (sc > 1.0f) {
      // HiDPI.
      buttonHeight -= 5.0f * (sc - 1.0f);
    }

    yPosition -= 18f * sc;
    Rect labelRect = new Rect(10f * sc, yPosition, width * 0.6f, 40f * sc);
    obj = factory.Create(gs, "Label", uiObj, "KeepText",
        labelRect, "Keep me logged in");

    // Now place a checkbox to the right of the label. UIBoundaries relies on
    // GetUIWidth() so it's pretty independent.
    float panelWidth = this.GetUIWidth(gs);
    float checkWidth = 36f * sc;
    float checkHeight = 36f * sc;
    float xMargin = 6f * sc;
    // The checkbox centre is the panel's left edge plus half the box plus a margin. For example,
    // panelWidth 300 at sc 1 gives -150 + 18 + 6 = -126.
    float checkX = -panelWidth / 2f + checkWidth / 2f + xMargin;
    float yOffsetCheckbox = -1f * sc;
    float checkY = labelRect.y + yOffsetCheckbox;
    // A further 1 scaled unit is subtracted, so the box sits 2 scaled units below the label's y.
    obj = factory.Create(gs, "Checkbox", uiObj, "KeepLoggedIn",
        new Rect(checkX, checkY - 1f * sc, checkWidth, checkHeight),
        string.Empty, "KeepPlayingButtonHandler");
    UICheckbox cb = obj.GetComponent<UICheckbox>();
    if (cb != null) {
      // Default on Android.
      cb.Set(false);
    }
    // The stored value replaces the default only with a local repository factory and a non-empty
    // string. The match is case-insensitive, and any other text unchecks the box.
    LocalRepositoryFactory repoFactLocal = gs.repoFact as LocalRepositoryFactory;
    if (repoFactLocal != null) {
      IStringRepository stringRepo = repoFactLocal.GetStringRepository();
      string t = stringRepo.Load("KeepLoggedIn");
      if (cb != null && !string.IsNullOrEmpty(t)){
        cb.Set(t.ToLower() == "true");
      }
    }

    // Log in button.
    float buttonShift = 0f;
    if (sc > 1.0f) {
      // HiDPI.
      buttonShift = 7.0f * (sc - 1.0f);
    }

    // Add back the vertical margin.
    float buttonY = yPosition - 14f * sc - this.GetButtonHeight(gs) / 2f;
    obj = factory.Create(gs, "Button", uiObj, "LoginButton",
          new Rect(0f, buttonY + buttonShift,
                      buttonWidth, buttonHeight), "Log In", "UILoginButtonHandler");

    // Sign up button.
    buttonY -= this.GetButtonHeight(gs) / 2.0f + 8f * sc;
    obj = factory.Create(gs, "Label", uiObj, "SignupText",
          new Rect(0f, buttonY, width * 0.85f, 40f * UITools.SC(gs)),
          "No account? Join for FREE!");
    buttonY -= 14.0f * sc + this.GetButtonHeight(gs) / 2.0f;
    obj = factory.Create(gs, "Button", uiObj, "SignUpButton",
          new Rect(0f, buttonY + buttonShift,
                      buttonWidth, buttonHeight), "Sign Up", "ButtonScreenNameHandler");

    return uiObj;
  }
  #endregion
}
