/*
 * Decides which screen the player sees at startup and sends the login request.
 * ShowInitialLoginScreen reads the KeepLoggedIn flag from the local string repository. When the
 * stored user has a network id, name and password and the flag is true, it logs in automatically
 * and shows Loading; otherwise it shows Login. LoginToServer sends the login command in one batch
 * through the client command service, together with follow-up loads of game data, the current
 * game, completed games and both leaderboards.
 */
using System;
using System.Collections.Generic;
using Services;
using Domain.CardGame;
using Domain;
using UnityEngine;
using Common;

public class ClientLoginService
{
    public ClientLoginService()
	{
	}

    public void ShowInitialLoginScreen(GameState gs)
    {
        if (gs == null || gs.fact == null) return;
        LocalRepositoryFactory lrf = gs.repoFact as LocalRepositoryFactory;
        // The KeepLoggedIn flag lives in the local string repository, so without a
        // LocalRepositoryFactory no screen is shown at all.
        if (lrf == null) return;

        IStringRepository stringRepo = lrf.GetStringRepository();
        string keepLogged = stringRepo.Load("KeepLoggedIn");

        IScreenService svc = gs.fact.GetInstance<IScreenService>();

        if (gs.user != null &&
            !string.IsNullOrEmpty(gs.user.NetworkId) &&
            !string.IsNullOrEmpty(gs.user.NetworkName) &&
            !string.IsNullOrEmpty(gs.user.Password))
        {
            // The check ignores case, so True and TRUE also count. Any other value, or no value,
            // leads to the Login screen.
            if (!string.IsNullOrEmpty(keepLogged) &&
                keepLogged.ToLower() == "true")
            {
                // The login goes through the instance registered in the factory rather than
                // through this object.
                ClientLoginService loginService = gs.fact.GetInstance<ClientLoginService>();
                loginService.LoginToServer(gs, gs.user.NetworkId, gs.user.NetworkName, gs.user.Password);
                svc.ShowScreen(gs, "Loading", true);
            }
            else
            {
                svc.ShowScreen(gs, "Login", true);
            }
        }
        else
        {
            svc.ShowScreen(gs, "Login", true);
        }

        Services.CardGame.CardGameUIHandler handler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        handler.ShowClientUI(gs);
    }

    public void LoginToServer(GameState gs, string networkId, string networkName, string password)
    {
        if (gs == null || gs.fact == null) return;
        if (string.IsNullOrEmpty(networkId) ||
            string.IsNullOrEmpty(networkName) ||
            string.IsNullOrEmpty(password)) return;

        ClientCommandService svc = gs 
            .fact
            .GetInstance<ClientCommandService>();
        // Only the Login command carries variables, the credentials. The five load commands added
        // after it take none.
        List<Command> list = new List<Command>();
        Command cmd = new Command();
        cmd.Name = CommandList.Login;
        cmd.SetVar("networkid", networkId);
        cmd.SetVar("networkname", networkName);
        cmd.SetVar("password", password);

        list.Add(cmd);
        
        cmd = new Command();
        cmd.Name = CommandList.LoadGameData;
        list.Add(cmd);

        cmd = new Command();
        cmd.Name = CommandList.LoadGame;
        list.Add(cmd);

        cmd = new Command();
        cmd.Name = CommandList.LoadMyCompletedGamesData;
        list.Add(cmd);

        cmd = new Command();
        cmd.Name = CommandList.LoadMyLeaderboardData;
        list.Add(cmd);

        cmd = new Command();
        cmd.Name = CommandList.LoadGlobalLeaderboardData;
        list.Add(cmd);

        svc.GetData(gs, list);
    }
}
