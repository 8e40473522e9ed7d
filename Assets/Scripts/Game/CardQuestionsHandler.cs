/*
 * Showing this screen clears all screens and brings up the client game UI; each frame it polls the
 * results countdown and ends the results display once fewer than 0.1 seconds remain.
 */
using UnityEngine;
using Domain;
using Services;
using Services.CardGame;

public class CardQuestionsHandler : ScreenHandler {
    void Start() {
    }

    public override string GetScreenName() {
        return "CardQuestions";
    }

    public override void ShowData(object obj = null) {
        if (gs.fact == null) {
            return;
        }

        var ss = gs.fact.GetInstance<IScreenService>();
        ss.RemoveAllScreens(gs, false, true);

        var uiHandler = gs.fact.GetInstance<CardGameUIHandler>();
        uiHandler.ShowClientUI(gs);
    }

    void Update() {
        if (gs.fact == null) {
            return;
        }

        var uiHandler = gs.fact.GetInstance<CardGameUIHandler>();
        if (uiHandler.ShowingResultsCountdown) {
            var left = uiHandler.GetResultsSecondsLeft(gs);
            if (left < 0.1) {
                uiHandler.EndShowResults(gs);
            }
        }
    }
}
