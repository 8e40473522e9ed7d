/*
 * Builds the challenge-a-friend dialog on top of the base panel: a game-type label, a "My Scores"
 * header flanked by two rule lines, a six-row grid of stat names and empty value labels, an email
 * input, a red status label and a Challenge button. Every vertical position is derived from the
 * same platformScale and yShift, so the controls keep their order from top to bottom. The grid,
 * input, status label and button are stacked by carrying startY from one control to the next.
 * Value labels are created empty and are reached by their "<element>Txt" names. The method returns
 * the root object, or null if any setup step fails.
 */
using UnityEngine;

public class SluggerUIGenChallengeFriend : BaseUIGen {
  public SluggerUIGenChallengeFriend() {} // ctor

  public override string GetWidthScale() {
    return "Small";
  } // GetWidthScale

  public override string GetHeightScale() {
    return "Large";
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
    // A game state and a non-empty name are both required; without them null is returned before
    // any base panel is built.
    if ((gs == null) || string.IsNullOrEmpty(name)) {
      return null;
    } // if

    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
    if (go == null) {
      return null;
    } // if
    // Either failure, base CreateUI or the panel lookup, aborts the whole build with null, so
    // callers never get a half-built dialog from these early steps.
    GameObject panelGO = UITools.GetPanel(go);
    if (panelGO == null) {
      return null;
    } // if

    UIFactory factory = new UIFactory();
    AddCloseButton(gs, go);

    // adjusts for if user doesn't have enough info for UI with the buttons, textbox, etc.
    float yShift = GetPanelYShift(gs, height);

    // we now need to convert from 320x480 iphone space to our current desktop space
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);
    float contentWidth = GetUIWidth(gs);

    // game type label
    factory.Create(
      gs, "Label", go, "GameTypeText",
      new Rect(0f, (135f * platformScale) + yShift, contentWidth, 28.0f * platformScale),
      "Game Type: ");
    UILabel gameTypeLabel = GameObjectUtils.GetComponentNamed<UILabel>(go, "GameTypeText");
    if (gameTypeLabel != null) {
      // OverrideScale is set before MakePixelPerfect, and every label below follows the same
      // order.
      gameTypeLabel.OverrideScale = 0.75;
      gameTypeLabel.MakePixelPerfect();
    } // if
    // my scores header
    factory.Create(
      gs, "Label", go, "MyScoresText",
      new Rect(0f, (115f * platformScale) + yShift, contentWidth, 28.0f * platformScale),
      "My Scores");

    // these lines are to show header is for comparison
    float lineHorizontalPosition = -width * 0.32f;
    // The rule lines share the header's height; at scales of 1 or less they drop 3 units, e.g.
    // scale 1 and yShift 0 put them at 112 while the header stays at 115.
    float lineVerticalPosition = (115.0f * UITools.SC(gs)) + yShift; // within bounds of 320x480
    if (platformScale <= 1.0f) {
      lineVerticalPosition = lineVerticalPosition - 3.0f;
    } // if
    float lineWidth = width * 0.27f;
    float lineHeight = 3.0f;

    // The two lines mirror each other around x = 0; e.g. width 300 gives centers at -96 and +96,
    // each 81 wide and 3 high.
    factory.Create(
      gs, "Sprite", go, "LLine",
      new Rect(
        lineHorizontalPosition,
        lineVerticalPosition,
        lineWidth,
        lineHeight),
      "",
      "",
      "WhiteBar");
    factory.Create(
      gs, "Sprite", go, "LLine",
      new Rect(
        -lineHorizontalPosition,
        lineVerticalPosition,
        lineWidth,
        lineHeight),
      "",
      "",
      "WhiteBar");
    UILabel myScoresLabel = GameObjectUtils.GetComponentNamed<UILabel>(go, "MyScoresText");
    if (myScoresLabel != null) {
      myScoresLabel.OverrideScale = 0.75;
      myScoresLabel.MakePixelPerfect();
    } // if

    // Labels sit at -gridWidth/2 and values at +gridWidth/2; e.g. contentWidth 300 at scale 1
    // gives gridWidth 140, label column at -70 and value column at +70.
    float gridWidth = contentWidth / 2.0f - 10.0f * platformScale;
    float startX = -gridWidth / 2.0f;
    float startY = (90f * UITools.SC(gs)) + yShift;
    float lineHeight2 = 22.0f * UITools.SC(gs);

    // The two arrays are paired by index and the loop stops at the shorter one, so a new stat
    // needs an entry in both; each element name also becomes part of the "<element>Label" and
    // "<element>Txt" object names.
    string[] elements = { "Runz", "Hits", "BattingAverage", "Points", "Homeruns", "SluggingPercent" };
    string[] labels = { "Runs:", "Hits:", "Batting Avg.:", "Points:", "Homeruns:", "Slugging %:" };
    for (int idx = 0; (idx < elements.Length) && (idx < labels.Length); idx++) {
      string element = elements[idx];
      string label = labels[idx];

      // label
      GameObject labelObj = factory.Create(
        gs, "Label", go, element + "Label",
        new Rect(startX, startY, gridWidth, lineHeight2),
        label);
      UILabel elementLabel = GameObjectUtils.GetComponentNamed<UILabel>(go, element + "Label");
      if (elementLabel != null) {
        elementLabel.OverrideScale = 0.75;
        elementLabel.MakePixelPerfect();
      } // if
      ChangeLabelPivot(labelObj, element + "Label",UIWidget.Pivot.Left);
      // The value label starts with no text and is found later by its "<element>Txt" name.
      string txt = "";
      factory.Create(
        gs, "Label", go, element + "Txt",
        new Rect(-startX, startY, gridWidth, lineHeight2),
        txt);
      UILabel elementLabel2 = GameObjectUtils.GetComponentNamed<UILabel>(go, element + "Txt");
      if (elementLabel2 != null) {
        elementLabel2.OverrideScale = 0.75;
        elementLabel2.MakePixelPerfect();
      } // if
      ChangeLabelPivot(go, element + "Txt",UIWidget.Pivot.Left);

      // Rows step down by 22 × scale; at scale 1 and yShift 0 the six rows sit at 90, 68, 46, 24,
      // 2 and -20.
      startY = startY - lineHeight2;
    } // for
    startY = startY + lineHeight2;

    // INPUT: enter friend's email
    Rect inputRect = new Rect(0f, (-55f * platformScale) + yShift, contentWidth - 10f * platformScale, GetInputHeight(gs));
    factory.Create(
      gs, "Input", go, "EmailInput",
      inputRect,
      "Email or Screen Name"); // default text

    // The status label hangs below the input: inputRect.y minus half the input height minus 10 ×
    // scale; e.g. scale 1 with an input height of 30 gives -55 - 15 - 10 = -80.
    startY = inputRect.y - GetInputHeight(gs)/2.0f - 10f*platformScale;
    GameObject errorObj = factory.Create(
      gs, "Label", go, "ErrorText",
      new Rect(0f, startY, width * 0.9f, 25f * platformScale),
      "Enter Friend's Email:");
    UILabel textLabel = GameObjectUtils.GetComponentNamed<UILabel>(errorObj,"ErrorText");
    ChangeLabelPivot(go, "ErrorText", UIWidget.Pivot.Left);
    if (textLabel != null) {
      textLabel.OverrideScale = 0.65f;
      // The smaller 0.65 scale and the error color set this label apart from the 0.75-scale stat
      // rows.
      textLabel.color = UITools.ErrorColor;
      textLabel.MakePixelPerfect();
    } // if

    // The button center is placed half a button height plus 20 × scale below the status label,
    // then raised 5 × scale when the scale is above 1.
    startY = startY - GetButtonHeight(gs) / 2.0f - 20f * platformScale;
    // due to the way we position the UI, move the bottom of the UI up a tad
    if (platformScale > 1.0f) {
      startY = startY + (5f*platformScale);
    } // if
    // The button takes 70% of the content width; its handler is passed by the name
    // "ChallengeFriendHandler" rather than as a component.
    Rect buttonRect = new Rect(0f, startY, contentWidth * 0.7f, GetButtonHeight(gs));

    // BUTTON: challenge button
    factory.Create(
      gs, "Button", go, "ChallengeButton",
      buttonRect,
      "Challenge",
      "ChallengeFriendHandler");

    return go;
  } // CreateUI
} // SluggerUIGenChallengeFriend
