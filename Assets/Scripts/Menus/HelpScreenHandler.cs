/*
 * Shows the SupportEmail setting in SupportText each time the screen opens, or empty text when no
 * game data is loaded.
 */
using Domain;
using Services;
using Services.CardGame;
using UnityEngine;

public class HelpScreenHandler : ScreenHandler {
    public override string GetScreenName() {
        return "Help";
    }

    void OnEnable() {
    }

    public override void ShowData(object obj = null) {
        var supTxt = string.Empty;
        if (gs.data != null) {
            supTxt = gs.data.GetSetting("SupportEmail");
        }
        SetText("SupportText", supTxt);
    }
}
