/*
 * Lists one game type's leader boards, four to a page, using the cached game data. ShowData keeps
 * the game type and shows the first page at once. It then asks the server for
 * LoadGlobalLeaderboardData. When that result is dispatched as OnLoadLeaderboards, ClientGameState
 * calls ShowDataPage again at the current StartPos, so the page refreshes with the new leaders and
 * the reader keeps their place. Each call rebuilds the list from scratch and then updates the
 * Prev/Next buttons.
 */
using UnityEngine;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;
using Common;

/// <summary>
/// Lists the leader boards of one game type a page at a time: each board's name, my score and the leader's.
/// </summary>
public class LeaderboardSubcategoryHandler : PageScreenHandler {
    private CardGameType gameType;

    public override string GetScreenName() {
        return "LeaderboardSubcategories";
    }

    /// <summary>
    /// Shows the game type's boards and asks the server for the latest leaders, which OnLoadLeaderboards shows.
    /// </summary>
    public override void ShowData(object dat = null) {
        var gt = dat as CardGameType;
        // A non-CardGameType argument, such as none, keeps the game type from the last showing.
        if (gt != null) {
            gameType = gt;
        }
        ShowDataPage(0);

        var cmd = new Command();
        cmd.Name = CommandList.LoadGlobalLeaderboardData;
        gs.fact.GetInstance<Services.ClientCommandService>().GetData(gs, cmd);
    }

    public override void ShowDataPage(int startPos) {
        var gd = gs.data as CardGameData;
        var container = GameObject.Find("UIRootLeaderboardSubcategories");
        var listContainer = GameObjectUtils.FindChild(container, "ListContainer");
        if (gs.fact == null || gd == null || gd.Leaderboards == null || gameType == null || listContainer == null) {
            return;
        }
        // Old rows are destroyed first, so earlier pages never pile up under ListContainer.
        GameObjectUtils.DestroyAllChildren(listContainer);

        var boards = new List<CardGameLeaderboard>();
        foreach (var cgl in gd.Leaderboards) {
            // Boards whose leaderboard type is unknown are dropped, so lt is never null in the
            // loop below.
            if (cgl.CardGameTypeId == gameType.Id && gd.GetLeaderboardType(cgl.CardLeaderboardTypeId) != null) {
                boards.Add(cgl);
            }
        }
        MaxNum = boards.Count;
        NumPerPage = 4;
        // If startPos is past the end, the list goes back to the first page. With 6 boards and
        // startPos 8, StartPos becomes 0. With startPos 4, boards 4 and 5 are shown, Prev shows,
        // and Next hides because 4+4 is not below 6.
        StartPos = startPos < MaxNum ? startPos : 0;
        if (StartPos < 0) {
            StartPos = 0;
        }

        var lbService = gs.fact.GetInstance<ICardGameLeaderboardService>();
        var uigen = new UIFactory();
        float scale = UITools.SC(gs);
        float uiWidth = new SluggerUIGenLeaderboardSubcategories().GetUIWidth(gs);
        float textSize = 14 * scale;
        float heightPerText = 72 * scale;
        float width = uiWidth * 0.95f;
        // Rows hang down from near the panel's top edge. Row j is centred 72*scale*j below
        // textTopY.
        float textTopY = PanelRect.y + PanelRect.height/2 - 3 * scale;
        float sideX = uiWidth * 0.23f;

        for (int j = 0; j < NumPerPage && StartPos + j < MaxNum; j++) {
            var cgl = boards[StartPos + j];
            var lt = gd.GetLeaderboardType(cgl.CardLeaderboardTypeId);
            // Seasonal boards ask for my score in the current season, and others use season 0.
            var mine = lbService.GetMyLeaderboardById(gs, cgl.Id, lt.IsSeasonal ? gd.SeasonId : 0);
            var leader = lbService.GetGlobalLeaderboard(gs, cgl.Id);

            float textYcurr = textTopY - heightPerText * j;
            uigen.Create(gs, "Sprite", listContainer, "BG" + j, new Rect(0, textYcurr - heightPerText/2, width + 2 * scale, heightPerText + 1 * scale), string.Empty, string.Empty, "LeaderboardBG", default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
            textYcurr -= 13;
            AddLabel(listContainer, "Name" + j, new Rect(PanelRect.x, textYcurr, width, heightPerText), lt.Name, UIWidget.Pivot.Center);

            float startY = textYcurr - textSize - 5 * scale;
            // A missing score for me shows as 0, and a missing leader shows as "Leader: none".
            AddLabel(listContainer, "Mine" + j, new Rect(-sideX, startY, uiWidth * 0.42f, heightPerText), "Me: " + (mine == null ? "0" : ScoreText(mine.Score)), UIWidget.Pivot.Left);
            AddLabel(listContainer, "Leader" + j, new Rect(sideX, startY, uiWidth * 0.42f, heightPerText), leader == null ? "Leader: none" : leader.UserName + ": " + ScoreText(leader.Score), UIWidget.Pivot.Left);
        }

        ShowPrevNextButtons();
    }

    string ScoreText(double score) {
        // Whole scores go through PrintCommaValue as an int. Others, such as 12.5, go through
        // ShowDecimalPlaces(3).
        if (score == System.Math.Floor(score)) {
            return ((int)score).PrintCommaValue();
        }
        return score.ShowDecimalPlaces(3);
    }

    void AddLabel(GameObject go, string nm, Rect r, string txt, UIWidget.Pivot pivot) {
        // The label is created centred and then given the wanted pivot. If the UILabel is not
        // found, it keeps the factory's defaults.
        var button = new UIFactory().Create(gs, "Label", go, nm, r, txt, string.Empty, string.Empty, default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
        var ulb = GameObjectUtils.GetComponentNamed<UILabel>(button, nm);
        if (ulb != null) {
            ulb.shrinkToFit = false;
            ulb.pivot = pivot;
            ulb.OverrideScale = 0.55f;
            ulb.color = Color.black;
            ulb.MakePixelPerfect();
        }
    }
}
