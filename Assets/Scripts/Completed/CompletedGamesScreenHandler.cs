/*
 * Lists the player's completed games newest first, four per page, building each row at runtime
 * under the ListContainer child of UIRootCompletedGames. ShowData starts at page 0, and
 * ButtonPageHandler clicks call ShowDataPage with a shifted start. Each call destroys the previous
 * rows, then creates a background sprite, a game-type title, a finish date and four stat labels
 * per game through UIFactory, with AddScoreLabel making the smaller stat labels.
 */
using UnityEngine;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;
using Domain.Slugger;
using Common;

public class CompletedGamesScreenHandler : PageScreenHandler {
    public CompletedGamesScreenHandler() {
    }
        
    public override string GetScreenName() {
        return "CompletedGames";
    }

    public override void ShowData(object dat = null) {
        ShowDataPage(0);
    }

    public override void ShowDataPage(int startPos) {
        // This call runs before MaxNum and StartPos are updated; the call at the end reflects the
        // new page but is skipped by any early return.
        ShowPrevNextButtons();

        if (gs == null || gs.completedGames == null) {
            return;
        }

        IList<CompletedCardGame> comp = gs.completedGames;
        MaxNum = comp.Count;

        GameObject button = null;
        var container = GameObject.Find("UIRootCompletedGames");
        if (container == null) {
            return;
        }

        var cardGen = new SluggerUIGenCompletedGames();
        float uiWidth = cardGen.GetUIWidth(gs);
        var gd = gs.data as CardGameData;
        if (gd == null) {
            return;
        }

        var uigen = new UIFactory();
        float scale = UITools.SC(gs);
        // Pixel sizes are multiplied by the UI scale, so at scale 2 each row is 144 units tall and
        // the text step is 28.
        float textSize = 14 * scale;
        float heightPerText = 72 * scale;
        float textX = PanelRect.x;
        float textTopY = PanelRect.y + PanelRect.height/2 - 3 * scale;
        float width = uiWidth * 0.95f;
        var listContainer = GameObjectUtils.FindChild(container, "ListContainer");
        if (listContainer == null) {
            return;
        }

        // Rows from the previous page are removed first, so paging never stacks rows.
        GameObjectUtils.DestroyAllChildren(listContainer);

        var txtCol = Color.black;
        int j = 0;

        var rectW = width + 2 * scale;
        var rectH = heightPerText + 1 * scale;

        // A start at or past the list length keeps the previous StartPos, and a negative one
        // becomes 0.
        if (startPos < MaxNum) {
            StartPos = startPos;
        }
        if (StartPos < 0) {
            StartPos = 0;
        }
        NumPerPage = 4;

        int i = 0;
        // Walks the list backwards so the latest game comes first; i counts positions in that
        // reversed order, e.g. with 10 games and StartPos 4 the rows shown are comp[5] down to
        // comp[2].
        for (int p = comp.Count - 1; p >= 0; p--) {
            if (i < StartPos || i >= (StartPos+NumPerPage)) {
                i++;
                continue;
            }

            var sg = comp[p] as SluggerCompletedCardGame;
            // Entries that aren't SluggerCompletedCardGame are skipped without advancing i, so
            // they take no page position.
            if (sg == null) {
                continue;
            }
            i++;

            // j counts drawn rows, so each row sits one heightPerText below the previous one
            // whatever its list index.
            float textYcurr = textTopY - heightPerText * j;
            var txtInfo = string.Empty;
            var gt = gd.GetGameType(sg.GameTypeId);
            if (gt == null) {
                txtInfo = "Slugger Game";
            }
            else {
                txtInfo = gt.Name + " Game";
            }

            UILabel ulb = null;

            // The background is centred on the row, its rect starting half its height below the
            // row's y.
            button = uigen.Create(gs, "Sprite", listContainer, "BG" + j, new Rect(0, textYcurr - rectH/2, rectW, rectH), string.Empty, string.Empty, "LeaderboardBG", default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
            textYcurr -= 13;
            if (scale >= 2) {
                textYcurr -= 7 * scale;
            }            

            var lvlTxt = string.Empty;
            // The date reads month/day/year without zero padding.
            lvlTxt = lvlTxt + sg.FinishDate.Month + "/";
            lvlTxt = lvlTxt + sg.FinishDate.Day + "/";
            lvlTxt += sg.FinishDate.Year;
            button = uigen.Create(gs, "Label", listContainer, "Name" + j, new Rect(textX, textYcurr, width, heightPerText), txtInfo, string.Empty, string.Empty, default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
            ulb = GameObjectUtils.GetComponentNamed<UILabel>(button, "Name" + j);
            if (ulb != null) {
                ulb.shrinkToFit = false;
                ulb.OverrideScale = 0.65;
                ulb.MakePixelPerfect();
                ulb.color = txtCol;
            }

            // Date
            button = uigen.Create(gs, "Label", listContainer, "Date" + j, new Rect(textX, textYcurr - textSize - 5 * scale , width, heightPerText), lvlTxt, string.Empty, string.Empty, default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
            ulb = GameObjectUtils.GetComponentNamed<UILabel>(button, "Date" + j);
            if (ulb != null) {
                ulb.shrinkToFit = false;
                ulb.OverrideScale = 0.65;
                ulb.MakePixelPerfect();
                ulb.color = txtCol;
            }

            float sideSize = uiWidth * 0.42f;
            float startY = textYcurr - textSize * 2 - 5 * scale;
            float heightPerLine = heightPerText;
            float textXstartLocal = uiWidth * 0.23f;
            // Stat labels sit in two columns at plus and minus textXstartLocal around x = 0; textX
            // is set back to PanelRect.x after the row.
            textX = 0;
            if (scale <= 1) {
                textXstartLocal = uiWidth * .20f;
            }

            button = AddScoreLabel(gs, listContainer, "Points" + j, new Rect(textX - textXstartLocal, startY, sideSize, heightPerLine), " Points: " + sg.Points.PrintCommaValue());
            button = AddScoreLabel(gs, listContainer, "Runs" + j, new Rect(textX + textXstartLocal , startY, sideSize, heightPerLine), "Runs: " + sg.Runs);
            startY -= textSize;
            // The second stat line is nudged right by 1% of the UI width.
            textX += (0.01f * uiWidth);
            button = AddScoreLabel(gs, listContainer, "HomeRuns" + j, new Rect(textX - textXstartLocal, startY, sideSize, heightPerLine), "Home Runs: " + sg.HomeRuns);
            var battingAvg = 0.0;
            // With no batters the average stays 0 rather than dividing by zero; e.g. 3 hits over 8
            // batters gives 0.375.
            if (sg.Batters > 0) {
                battingAvg = (1.0 * sg.Hits) / sg.Batters;
            }
            var battingAvgTxt = battingAvg.ShowDecimalPlaces(3);
            button = AddScoreLabel(gs, listContainer, "BattingAvg" + j, new Rect(textX + textXstartLocal, startY , sideSize, heightPerLine), "Batting Avg.: " + battingAvgTxt);

            j++;
            textYcurr = textTopY - heightPerText * j;
            textX = PanelRect.x;
        }

        ShowPrevNextButtons();
    }

    /// <summary>
    /// Creates one black, left-pivoted stat label at 0.55 scale, returning null without creating
    /// anything if any argument is null or empty.
    /// </summary>
    GameObject AddScoreLabel(GameState gs, GameObject go, string nm, Rect r, string txt) {
        if (gs == null || go == null || string.IsNullOrEmpty(nm) || string.IsNullOrEmpty(txt)) {
            return null;
        }
        var uigen = new UIFactory();
        var button = uigen.Create(gs, "Label", go, nm, r, txt, string.Empty, string.Empty, default(Color), UIWidget.Pivot.Center, string.Empty, string.Empty);
        var ulb = GameObjectUtils.GetComponentNamed<UILabel>(button, nm);
        if (ulb != null) {
            ulb.shrinkToFit = false;
            ulb.pivot = UIWidget.Pivot.Left;
            ulb.OverrideScale = 0.55f;
            ulb.color = Color.black;
            ulb.MakePixelPerfect();
        }
        return button;
    }
}
