/*
 * Builds a leaderboard list panel from the base layout and adds only a close button.
 */
using UnityEngine;

public class SluggerUIGenLeaderboardList : BaseUIGen {
  public SluggerUIGenLeaderboardList() {} // ctor

  public override GameObject CreateUI(
    Domain.GameState gs,
    string name,
    string header,
    float height,
    float width,
    string layerName = "",
    UIWidget.Pivot headerPivot = UIWidget.Pivot.Center) {
    // The base width, height and panel-top scales apply, since none are overridden here.
    GameObject go = base.CreateUI(gs, name, header, height, width, layerName, headerPivot);
    if (go == null) {
      return null;
    } // if
    GameObject panelGO = UITools.GetPanel(go);
    if (panelGO == null) {
      return null;
    } // if

    AddCloseButton(gs, go);

    return go;
  } // CreateUI
} // SluggerUIGenLeaderboardList
