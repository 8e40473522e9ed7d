/*
 * Opens the LeaveApp screen with a page address from the game settings as its data, but only when
 * the game UI handler says the game may be left.
 */
using UnityEngine;
using Services;
using Domain;
using Services.CardGame;

public class FacebookButtonHandler : BaseBehaviour {
    public void OnClick() {
        if (gs.fact == null || gs.data == null) {
            return;
        }

        var uiService = gs.fact.GetInstance<CardGameUIHandler>();
        if (!uiService.CanLeaveGame(gs)) {
            return;
        }

        var ss = gs.fact.GetInstance<IScreenService>();
        ss.ShowScreen(gs, "LeaveApp", false, gs.data.GetSetting("FacebookPage"));
    }
}
