/*
 * Builds the contest-rules viewer: a fixed-size texture area near the top of the panel, with Prev
 * and Next page buttons below it. The texture is created with no source. Each page button gets a
 * ButtonPageHandler. A ContestRulesScreenHandler on the panel receives the same rect as the image,
 * so the page handler and the image share one set of bounds.
 */
using UnityEngine;

public class SluggerUIGenContestRules : BaseUIGen {
  public SluggerUIGenContestRules() {} // ctor

  public override string GetWidthScale() {
    return "ExtraLarge";
  } // GetWidthScale

  public override string GetHeightScale() {
    return "ExtraLarge";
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

    // The base panel is built with a centered header whatever headerPivot the caller passes.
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
    // The image center starts half a button height above zero, minus 30 × scale; e.g. a button
    // height of 40 at scale 1 gives 20 - 30 = -10, then -15 after the extra 5-unit drop.
    float startY = GetButtonHeight(gs) / 2.0f - platformScale * 30f;
    if (platformScale == 1.0f) {
      startY -= 5f;
    }
    float rectWidth = width - 7f * platformScale;
    float rectHeight = height - 85f*platformScale - GetButtonHeight(gs); // offset for close button plus others down below
    // The image size scales from a fixed 265 × 318, e.g. scale 2 gives 530 × 636, whatever width
    // and height the caller passed.
    rectWidth = 265 * platformScale;
    rectHeight = 318 * platformScale;
    Rect rect = new Rect(startX, startY, rectWidth, rectHeight);
    obj = factory.Create(
      gs, "Texture", go, "ContestRulesImage",
      rect,
      "","",
      ""); // url (tos) loaded via config
    // Only the image's local z changes, lowered by one unit; x and y stay where the factory placed
    // them.
    UITexture cr = GameObjectUtils.GetComponentNamed<UITexture>(obj,"ContestRulesImage");
    if (cr != null) {
      Vector3 pos = cr.transform.localPosition;
      Vector3 newPos = new Vector3(pos.x,pos.y,pos.z-1f);
      cr.transform.localPosition = newPos;
    }

    // PAGE UP/DOWN BUTTONS
    float buttonX = 0f; // center
    float buttonWidth = 107.0f;
    float buttonHeight = 50.0f;
    // Scales in [1.4, 1.6) multiply the base 107 × 50 size (1.5 gives 160.5 × 75), any other scale
    // above 1 gets a fixed 214 × 92, and scales of 1 or less keep 107 × 50.
    if ((platformScale >= 1.4) && (platformScale < 1.6)) {
      buttonWidth = buttonWidth * platformScale;
      buttonHeight = buttonHeight * platformScale;
    } else if (platformScale > 1.0f) {
      buttonWidth = 214f;
      buttonHeight = 92f;
    }
    float buttonYShift = 0f;
    if (platformScale == 1f) {
      buttonYShift += 5f;
    }
    // The buttons sit below the image's half-height; e.g. scale 1 gives -159 - 25 - 5 = -189.
    float buttonY = -rectHeight / 2.0f - buttonHeight/2.0f - buttonYShift*platformScale;
    obj = factory.Create(
                         gs, "Button", go, "PrevButton",
                         new Rect(
                          buttonX - width / 4.0f, buttonY,
                          buttonWidth, buttonHeight),
                         "",
                         "",
                         "PrevButton" + UITools.GetButtonFileSuffix(gs));
    // A page handler is attached and the object name is set to the fixed "PrevButton"; the Next
    // button below gets the same treatment.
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

    // PAGE HANDLER
    ContestRulesScreenHandler handler2 = panelGO.AddComponent<ContestRulesScreenHandler>();
    // The page handler gets the image rect, so later pages fill the same area as the texture.
    handler2.PanelRect = rect;

    return go;
  } // CreateUI
} // SluggerUIGenContestRules
