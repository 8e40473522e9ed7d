/*
 * Signs the player out of the card game. It stops early if the login screen is already up or if
 * the card game UI handler will not let the player leave. Otherwise it switches to the Login
 * screen, deletes the locally stored user record and clears the per-player fields of the shared
 * game state. Last, it hides the main, secondary, logout, help and sound buttons. Every service
 * and repository comes from the shared state's factories, so those must exist first.
 */
using System.Collections.Generic;
using UnityEngine;
using Domain.CardGame;
using Domain;

public class LogoutService : BaseBehaviour
{
    public LogoutService()
	{
	}

    public void Logout() 
    {
        // Without the shared state or either factory there is nothing to reach, so logout quietly
        // does nothing.
        if (gs == null || gs.repoFact == null || gs.fact == null) return;
        IScreenService svc = gs.fact.GetInstance<IScreenService>();
        IList<object> shownscreen = svc.GetShownScreens(gs);
        if (shownscreen != null)
        {
            // Shown screens come back as plain objects, and any entry that is not a GameObject is
            // skipped. Finding the one named UIRootLogin means the player is already logged out.
            foreach (object screenobj in shownscreen)
            {
                GameObject screen = screenobj as GameObject;
                if (screen == null) 
                {
                }
                else if (screen.name == "UIRootLogin")
                {
                    return;
                }
            }
        }

        Services.CardGame.CardGameUIHandler handler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        if (handler == null || !handler.CanLeaveGame(gs)) return;

        Domain.CardGame.ICardGameUserService userService = gs.fact.GetInstance<Domain.CardGame.ICardGameUserService>();

        IRepository<CardGameUser> rep = gs.repoFact
            .Find<CardGameUser>();
        
        CardGameUser cardGameUser = rep.Load(userService.LocalUserId);
        if (cardGameUser != null)
        {
            // Id is forced to the key the record was loaded under, so the record handed to Delete
            // carries that same id.
            cardGameUser.Id = userService.LocalUserId;
        }

        // The screen change and client UI redraw happen before the stored user and state fields
        // are cleared.
        svc.ShowScreen(gs, "Login", false);
        handler.ResetScreenData(gs);
        handler.ShowClientUI(gs);

        rep.Delete(cardGameUser);
        gs.user = null;
        gs.game = null;
        gs.completedGames = null;
        gs.leaderboards = null;
        gs.finishedGame = null;
        gs.data = null;

        GameObject obj = GameObject.Find("UIRootCardQuestions");
        UITools.SetActive(obj, UnityCardGameUIHandler.MainMenuButton, false);
        UITools.SetActive(obj, UnityCardGameUIHandler.SecondaryMenuButton, false);
        UITools.SetActive(obj, UnityCardGameUIHandler.LogoutButton, false);
        UITools.SetActive(obj, UnityCardGameUIHandler.HelpButton, false);
        UITools.SetActive(obj, UnityCardGameUIHandler.SoundButton, false);


    }
}
