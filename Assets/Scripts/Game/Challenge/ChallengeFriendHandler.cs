/*
 * Shows the finished game's stats and lets the player send them as a challenge to another player
 * by email or screen name. ShowData looks up the game type name, reads points, runs, hits, home
 * runs, batting average and slugging percentage from the slugger card game service and caches them
 * in fields; OnClick sends those cached values in a ChallengeFriend command, so it relies on
 * ShowData having run first.
 */
using UnityEngine;
using Services;
using Domain;

public class ChallengeFriendHandler : ScreenHandler {
    /// <summary>
    /// Filled by ShowData for OnClick; they stay 0 and gameName stays "All Cards" if ShowData
    /// returned early.
    /// </summary>
    int homeruns;
    int points;
    int runs;
    int hits;
    double battingAvg;
    double sluggingPct;
    string gameName = "All Cards";

    public override string GetScreenName() {
        return "ChallengeFriend";
    }

    void OnEnable() {
        SetText("ErrorText", string.Empty);
    }

    public override void ShowData(object obj=null) {
        if (gs.fact == null || gs.finishedGame == null) {
            return;
        }
        var game = gs.finishedGame;
        var gd = gs.data as Domain.CardGame.CardGameData;
        if (gd == null) {
            return;
        }

        Domain.CardGame.CardGameType gType = null;
        if (gd.GameTypes != null) {
            foreach (var gt in gd.GameTypes) {
                 if (gt.Id == game.GameTypeId) {
                    gType = gt;
                    break;
                 }
            }
        }

        // Reset on each show so an earlier game's type name doesn't carry over; no matching Id
        // yields "All Cards Game".
        gameName = "All Cards";
        if (gType != null) {
            gameName = gType.Name;
        }
        gameName += " Game";

        // The card game service is cast to the slugger implementation, which provides the stat
        // counts.
        var sluggerService = gs.fact.GetInstance<Domain.CardGame.ICardGameService>() as Services.Slugger.SluggerCardGameService;
        homeruns = sluggerService.GetCount(gs, game, "HomeRun");
        points = sluggerService.GetCount(gs, game, "Points");
        runs = sluggerService.GetCount(gs, game, "Runs");
        hits = sluggerService.GetCount(gs, game, "Hits");
        battingAvg = sluggerService.GetBattingAverage(gs, game);
        sluggingPct = sluggerService.GetSluggingPercent(gs, game);

        SetText("PointsTxt", string.Empty + Common.StrUtils.PrintCommaValue(points));
        SetText("RunzTxt", string.Empty + runs);
        SetText("HitsTxt", string.Empty + hits);
        SetText("HomerunsTxt", string.Empty + homeruns);
        // Both averages use three decimals here and in the command, so the sent text matches the
        // shown text.
        SetText("BattingAverageTxt", string.Empty + Common.StrUtils.ShowDecimalPlaces(battingAvg, 3));
        SetText("SluggingPercentTxt", string.Empty + Common.StrUtils.ShowDecimalPlaces(sluggingPct, 3));

        var uiHandler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        uiHandler.ShowClientUI(gs);
    }

    public void OnClick() {
        var recipient = GetText("EmailInput");
        if (string.IsNullOrEmpty(recipient)) {
            SetText("ErrorText", "Please enter Email or Screen Name");
            return;
        }

        var command = new Domain.Command();
        command.Name = Common.CommandList.ChallengeFriend;
        // Needs a logged-in user for the sender name.
        command.SetVar("sender", gs.user.Name);
        command.SetVar("recipient", recipient);

        command.SetVar("gametypename", gameName);
        command.SetVar("points", points.ToString());
        command.SetVar("runs", runs.ToString());
        command.SetVar("hits", hits.ToString());
        command.SetVar("homeruns", homeruns.ToString());
        command.SetVar("battingavg", Common.StrUtils.ShowDecimalPlaces(battingAvg, 3));
        command.SetVar("sluggingpct", Common.StrUtils.ShowDecimalPlaces(sluggingPct, 3));

        var svc = gs.fact.GetInstance<ClientCommandService>();
        svc.GetData(gs, command);

        SetText("ErrorText", "Challenge sent");
        SetText("EmailInput", string.Empty);

        var ss = gs.fact.GetInstance<IScreenService>();
        // After sending, this screen closes and a Message screen confirms; no reply is awaited.
        ss.RemoveTopScreen(gs, false);
        ss.ShowScreen(gs, "Message", false, "Challenge Sent");
    }
}
