using UnityEngine;

/// <summary>
/// Builds the paged completed-games list: a background box, Prev/Next buttons under it, and a
/// clipped ListContainer panel. Returns null if the base dialog, its panel or the background cannot
/// be created.
/// </summary>
public class SluggerUIGenCompletedGames : BaseUIGen {
  public SluggerUIGenCompletedGames() {} // ctor

  public override string GetWidthScale() {
    return "ExtraLarge";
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
    if ((gs == null) || string.IsNullOrEmpty(name)) {
      return null;
    } // if

    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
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

    // we now need to convert from 320x480 iphone space to our current desktop space
    // the factory uses this space for creating objects, so we need to adjust
    float platformScale = UITools.SC(gs);

    float startX = 0f;
    float startY = 0f;
    // With the close-button offset, a 300x400 dialog at scale 1 gives a 290x315 list rect.
    float rectWidth = width - 10f * platformScale;
    float rectHeight = height - 85f*platformScale; // offset for close button
    Rect rect = new Rect(startX, startY, rectWidth, rectHeight);
    obj = factory.Create(gs, "Sprite", go, "ListBackground", rect, "", "", "BlackBox"); // background
    if (obj == null) {
      return null;
    } // if

    // The ListContainer is added under the panel's parent, so without one only the background and
    // close button are built.
    if (panelGO.transform.parent == null) {
      return go;
    } // if

    // PAGE UP/DOWN BUTTONS
    float buttonX = 0f; // center
    float buttonWidth = 107.0f;
    float buttonHeight = 50.0f;
    // Scales in [1.4, 1.6) multiply 107x50 (1.5 gives 160.5x75). Any other scale above 1 uses a
    // fixed 214x92. Scale 1 or below keeps 107x50.
    if ((platformScale >= 1.4) && (platformScale < 1.6)) {
      buttonWidth = buttonWidth * platformScale;
      buttonHeight = buttonHeight * platformScale;
    } else if (platformScale > 1.0f) {
      buttonWidth = 214f;
      buttonHeight = 92f;
    }
    // Treats the rect as centred on startY and puts the button centres half a button below its
    // lower edge, raised 4 scaled units.
    float buttonY = startY - rectHeight / 2.0f - buttonHeight/2.0f + (4f*platformScale);

    obj = factory.Create(
                         gs, "Button", go, "PrevButton",
                         new Rect(
                                  buttonX - width / 4.0f, buttonY,
                                  buttonWidth, buttonHeight),
                         "",
                         "",
                         "PrevButton" + UITools.GetButtonFileSuffix(gs));
    if (obj != null) {
      ButtonPageHandler handler = obj.AddComponent<ButtonPageHandler>();
      obj.name = "PrevButton";
    }
    obj = factory.Create(
                         gs, "Button", go, "NextButton",
                         new Rect(
                                  buttonX + width / 4.0f, buttonY,
                                  buttonWidth, buttonHeight),
                         "",
                         "",
                         "NextButton" + UITools.GetButtonFileSuffix(gs));
    if (obj != null) {
      ButtonPageHandler handler = obj.AddComponent<ButtonPageHandler>();
      obj.name = "NextButton";
    }

    // create where the save list gets put; re-use blockagePanel area
    obj = NGUITools.AddChild(panelGO.transform.parent.gameObject);
    if (obj == null) {
      return go;
    }
    // PAGE HANDLER
    CompletedGamesScreenHandler handler2 = panelGO.AddComponent<CompletedGamesScreenHandler>();
    handler2.PanelRect = rect;

    // the panel moves our objects when it tries to see what's visible or not as pixel reading is off
    // so don't move it! Set the Z to be in front of close panel button.
    // see CreateCloseButton, too
    Vector3 pos = obj.transform.position;
    obj.transform.position = new Vector3(pos.x,pos.y,-20.0f); // pixel point
    obj.name = "ListContainer";

    UIPanel panel = obj.AddComponent<UIPanel>();
    panel.clipping = UIDrawCall.Clipping.HardClip;

    // Clips to the list rect shifted 1 scaled unit in x and grown 3 scaled units each way, so
    // items at the rect's edges are not cut.
    panel.clipRange = new Vector4(rect.x+1.0f*platformScale, rect.y, rect.width+3.0f*platformScale, rect.height+3.0f*platformScale);

    panel.clipSoftness = new Vector2(2.0f, 2.0f);
    Vector3 lPos = obj.transform.localPosition;
    // Local z is -1, on top of the world z of -20 set above.
    panel.transform.localPosition = new Vector3(lPos.x, lPos.y, -1.0f); // yes, needed for savepanel in front of blocker panel
    return go;
  } // CreateUI
} // SluggerUIGenCompletedGames
