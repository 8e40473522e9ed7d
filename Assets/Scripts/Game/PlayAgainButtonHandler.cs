/*
 * Starts a new card game of the type in the CurrentGameType setting. The command is sent first;
 * then the current and finished games and the UI handler's data are cleared, and the Loading
 * screen is shown.
 */
using UnityEngine;
using Services;
using Services.CardGame;
using Domain;
using Domain.CardGame;
using Common;

public class PlayAgainButtonHandler : BaseBehaviour
{
	public void OnClick()
	{
		if (gs.settings == null || gs.fact == null) {
			return;
		}

		// Send a command to start any cards games
		Command cmd = new Command();
		cmd.Name = CommandList.StartCardGame;
		cmd.SetVar("gametype", gs.settings.Find("CurrentGameType"));
		ClientCommandService ccs = gs.fact.GetInstance<ClientCommandService>();
		ccs.GetData(gs, cmd);

		gs.game = null;
		gs.finishedGame = null;
		CardGameUIHandler uiHandler = gs.fact.GetInstance<CardGameUIHandler>();
		uiHandler.ResetData(gs, null, null);
		uiHandler.ResetScreenData(gs);

		IScreenService ss = gs.fact.GetInstance<IScreenService>();
		ss.ShowScreen(gs, "Loading", false, null);
	}
}
