/*
 * Sends a ForgotPassword command carrying the typed email through the client command service and
 * reports progress in StatusText; ShowData clears that status whenever the screen is shown.
 */
using Services;
using Services.CardGame;
using UnityEngine;
using Domain;

public class ForgotPasswordScreenHandler : ScreenHandler {
    public override string GetScreenName() {
        return "Login";
    }

    public void OnClick() {
        if (gs.fact == null) {
            return;
        }

        var email = GetText("EmailInput");
        // An empty field stops here with a prompt, so no command is sent.
        if (string.IsNullOrEmpty(email)) {
            SetText("StatusText", "Please Enter Your Email");
            return;
        }

        var handler = gs.fact.GetInstance<ClientCommandService>();
        var cmd = new Domain.Command();
        cmd.Name = Common.CommandList.ForgotPassword;
        cmd.SetVar("email", email);

        handler.GetData(gs, cmd);
        // The status is set right after GetData returns, without waiting for any reply.
        SetText("StatusText", "Sending Password Reset Request");
    }

    public override void ShowData(object obj = null) {
        SetText("StatusText", string.Empty);
    }
}
