/*
 * Collects the sign-up form's screen name, email, password and over-18 checkbox and validates them
 * through the card-game user service. If every check passes, it sends one batch to the client
 * command service: a sign-up command, then a game-data load, then a game load. A further click
 * within five seconds of the last accepted send is refused. ShowData writes any message it is
 * given into the status text and clears it otherwise.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Common;
using Domain;

using Domain.CardGame;


using Services;

using Services.CardGame;

public class SignUpButtonHandler : ScreenHandler
{
    /// <summary>
    /// Starts ten seconds in the past so the five-second guard in OnClick lets the first click
    /// through; Start resets it the same way.
    /// </summary>
    private DateTime LastClickTime = DateTime.UtcNow.AddSeconds(-10);   // allow right away
	// Use this for initialization
	void Start ()
    {
        LastClickTime = DateTime.UtcNow.AddSeconds(-10);   // allow right away
	}

    public override string GetScreenName()
    {
    	return "SignUp";
    }

    public override void ShowData(object obj = null)
    {
        string dat = string.Empty;
        if (obj != null)
        {
            dat = obj.ToString();
            SetText("StatusText", dat);
        }
        else
        {
            SetText("StatusText", string.Empty);
        }
    }

    public void OnClick()
    {
        // a horrible hack to prevent the submit button being pressed a second time
        // while the slow WWW.Post does its thing
        if (LastClickTime > DateTime.UtcNow.AddSeconds(-5))
        {
            SetText("StatusText", "Still sending data...");
            return;
        }
        if (BaseBehaviour.gs == null) return;

        GameObject parent = GetParent();
        string screenName = GetText("1ScreenNameInput");
        // The email field feeds both the network id (lowercased below) and the email, so the two
        // can differ only in case.
        string networkId = GetText("2EmailInput");
        string passwordStr = GetText("3PasswordInput");
        string networkName = "PSA";
        string email = GetText("2EmailInput");
        string over18 = string.Empty;

        if (networkId != null) networkId = networkId.ToLower();
        Domain.CardGame.ICardGameUserService users = BaseBehaviour.gs.fact.GetInstance<Domain.CardGame.ICardGameUserService>();
        // Checks run in the order screen name, password, email, network id, and each runs only
        // while no error has been found, so only the first failing message is shown.
        string err = users.ScreenNameError(BaseBehaviour.gs, screenName);
        if (string.IsNullOrEmpty(err)) err = users.PasswordError(BaseBehaviour.gs, passwordStr);
        if (string.IsNullOrEmpty(err)) err = users.EmailError(BaseBehaviour.gs, email);
        if (string.IsNullOrEmpty(err)) err = users.NetworkIdError(BaseBehaviour.gs, networkId);

        if (!string.IsNullOrEmpty(err))
        {
            SetText("StatusText", err);
            return;
        }

        var boxObj = GameObjectUtils.GetComponentNamed<UICheckbox>(parent, "Over18Box");
        // A missing or unchecked box leaves over18 empty rather than setting it to "false".
        if (boxObj != null && boxObj.isChecked) over18 = "true";

        // The timestamp is set only after validation passes, so a rejected form can be corrected
        // and sent again at once.
        LastClickTime = DateTime.UtcNow;

        var clientCommandService = BaseBehaviour.gs.fact.GetInstance<ClientCommandService>();
        // The list is built as sign up, load game data, load game, and all three go out in a
        // single GetData call.
        var commands = new List<Command>();
        {
            var com = new Command();
            com.Name = CommandList.SignUp;
            com.SetVar("email", email);
            com.SetVar("networkid", networkId);
            com.SetVar("networkname", networkName);
            com.SetVar("over18", over18);
            com.SetVar("password", passwordStr);
            com.SetVar("screenname", screenName);
            commands.Add(com);
        }

        {
            var com = new Command();
            com.Name = CommandList.LoadGameData;
            commands.Add(com);
        }
        {
            var com = new Command();
            com.Name = CommandList.LoadGame;
            commands.Add(com);
        }

        clientCommandService.GetData(BaseBehaviour.gs, commands);

        // This is set after the request is handed off, so it replaces any earlier error text.
        SetText("StatusText", "Sending Signup Data");
    }
}
