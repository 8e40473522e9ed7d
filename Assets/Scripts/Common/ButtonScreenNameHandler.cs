/*
 * Opens the screen named by this button's object name minus "Button", e.g. "HelpButton" opens
 * "Help", only when the game may be left and, without a logged-in user, only for Login, SignUp or
 * ContestRules.
 */
using UnityEngine;
using Services;
using Services.CardGame;
using Domain;

public class ButtonScreenNameHandler : BaseBehaviour {
	public void OnClick() {
        if (gs.fact == null) {
            return;
        }

        var uiService = gs.fact.GetInstance<CardGameUIHandler>();
        if (uiService == null || !uiService.CanLeaveGame(gs)) {
            return;
        }

        var txt = string.Empty;
        if (this.transform != null && this.transform.gameObject != null ) {
            txt = this.transform.gameObject.name;
        }

        if (string.IsNullOrEmpty(txt)) {
            return;
        }

        // Replace strips every occurrence of "Button", not just a suffix.
        var val = txt.Replace("Button", string.Empty);
        if (gs.user == null && val != "Login" && val != "SignUp" && val != "ContestRules") {
            return;
        }

        Debug.Log("Show: " + val);
        var ss = gs.fact.GetInstance<IScreenService>();
        ss.ShowScreen(gs, val, false, null);
	}
}
