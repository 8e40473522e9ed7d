using Domain;
using UnityEngine;

/// <summary>
/// Extension of base UI generator class for loading.
/// </summary>
public class SluggerUIGenLoading : BaseUIGen {
  #region Overrides
  public SluggerUIGenLoading() {
  }
  /// <summary>
  /// Loading screen: a full-screen background, an ad texture over all but a bottom strip, and a
  /// loading label centred in that strip.
  /// </summary>
  public override GameObject CreateUI(GameState gs, string name,
      string header, float height, float width,
      string layerName = "", UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    if (gs == null || string.IsNullOrEmpty(name)) {
      return null;
    }
    GameObject uiObj = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
    if (uiObj == null) { return null; }
    GameObject panel = UITools.GetPanel(uiObj);
    if (panel == null) {
      return null;
    }
    var factory = new UIFactory();
    GameObject obj = null;

    var handler = uiObj.AddComponent<LoadingScreenHandler>();

    // Make the sprite background of the dimmer exactly match the width/height of
    // the screen.
    UISprite spr = GameObjectUtils.GetComponentNamed<UISprite>(uiObj, "Background");
    if (spr != null) {
      // The background is scaled to the full screen size and recentred, with its z kept.
      spr.transform.localScale = new Vector3(
          ScreenInfo.width, ScreenInfo.height, 1f);
      spr.transform.localPosition = new Vector3(
          0f, 0f, spr.transform.localPosition.z);
      spr.spriteName = "WhiteBar";
      spr.MakePixelPerfect();
    }

    // Place the ad banner region. Use our own height instead of the constructed
    // UI height because the constructed UI height may be constrained for aspect
    // ratio purposes.
    float sc = UITools.SC(gs);
    float adBannerHeight = 45f * sc;
    // The ad leaves out the bottom 45 scaled units, and its centre is raised by half that amount
    // so its bottom meets the strip. For example, height 480 at sc 1 gives a texture 435 high
    // centred at y 22.5.
    obj = factory.Create(gs, "Texture", uiObj, "AdHolder",
        new Rect(0f, adBannerHeight / 2.0f, ScreenInfo.width,
            ScreenInfo.height - adBannerHeight), string.Empty, string.Empty, string.Empty);
    UITexture tex = GameObjectUtils.GetComponentNamed<UITexture>(obj, string.Empty);
    if (tex != null) {
      // Get the file name suffix because we need both sizes as well as
      // retina versions.
      string suffix = UITools.GetFileNameSuffix(gs);
      // If the resource is not found, the texture gets no image, depth or z change.
      Texture mainTexture = Resources.Load("Ad" + suffix) as Texture;
      if (mainTexture != null) {
        tex.mainTexture = mainTexture;
        tex.depth = 10;
        tex.MakePixelPerfect();
        // Move it a little closer to the camera.
        Vector3 pos = tex.transform.localPosition;
        tex.transform.localPosition = new Vector3(pos.x, pos.y, pos.z - 1f);
      }
    }

    // This is the middle of the bottom strip. For example, height 480 at sc 1 gives -240 + 22.5 =
    // -217.5.
    float t = -ScreenInfo.height / 2 + adBannerHeight / 2f;

    obj = factory.Create(gs, "Label", uiObj, "LoadingText",
        new Rect(0f, t, ScreenInfo.width - 5f * sc, 40f),
        "One moment while the game loads...", string.Empty, string.Empty, Color.black,
        UIWidget.Pivot.Center, string.Empty, gs.settings.Find("UIHeaderFontName"));
    UILabel lbl = GameObjectUtils.GetComponentNamed<UILabel>(obj, string.Empty);
    if (lbl != null) {
      Vector3 pos = lbl.transform.localPosition;
      lbl.transform.localPosition = new Vector3(pos.x, pos.y, -2f);
      // The label is capped at two lines inside its 40-unit-high rect.
      lbl.maxLineCount = 2;
    }

    return uiObj;
  }
  #endregion
}
