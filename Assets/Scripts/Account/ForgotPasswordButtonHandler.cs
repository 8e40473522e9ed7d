/*
 * Opens the password-reset web page in the system browser, prefilling the address from the Login
 * screen's email field when the user service reports no error for it.
 */
using UnityEngine;
using Services;
using Services.CardGame;
using Domain;
using Domain.CardGame;

public class ForgotPasswordButtonHandler : ScreenHandler {
    public override string GetScreenName() {
        return "Login";
    }

	public void OnClick() {
        if (gs.fact == null) {
            return;
        }

        var url = "http://www.garverio.com/games/Password";
        var txtEmail = "1EmailInputText";
        var ss = gs.fact.GetInstance<IScreenService>();
        var email = ss.GetText(gs, "Login", txtEmail);
        var service = gs.fact.GetInstance<ICardGameUserService>();
        var err = service.EmailError(gs, email);
        if (string.IsNullOrEmpty(err)) {
            url = url + "?e=" + System.Uri.EscapeDataString(email);
        }

        Application.OpenURL(url);
	}

    public override void ShowData(object obj=null) {
        SetText("StatusText", string.Empty);
    }
}
