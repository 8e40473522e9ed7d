/*
 * Resumes play by clearing every screen and showing the client game UI again.
 */
using Domain;
using Services.CardGame;
using UnityEngine;

public class ContinueGameButtonHandler : BaseBehaviour {
    public void OnClick() {
        if (gs.fact == null) {
            return;
        }
        var ss = gs.fact.GetInstance<IScreenService>();
        ss.RemoveAllScreens(gs, false, false);

        var cuiHandler = gs.fact.GetInstance<CardGameUIHandler>();
        cuiHandler.ShowClientUI(gs);
    }
}
