/*
 * On click it checks for game data with game types and then reads the button's object name,
 * returning at the first one that is absent or empty.
 */
using UnityEngine;
using Domain.CardGame;
using Domain;

public class ChallengeFriendSocialNetworkHandler : ScreenHandler {
    void Start () {
    }

    public override string GetScreenName() {
        return "ChallengeFriend";
    }

    public void OnClick() {
        if (gs == null) {
            return;
        }

        var gd = gs.data as CardGameData;

        if (gd == null) {
            return;
        }

        if (gd.GameTypes == null) {
            return;
        }

        var txt = string.Empty;
        if (transform != null && this.transform.gameObject != null) {
            txt = this.transform.gameObject.name;
        }

        if (string.IsNullOrEmpty(txt)) {
            return;
        }
    }
}
