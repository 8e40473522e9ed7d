/*
 * Handles the LoadMyCompletedGamesData reply by replacing the state's completed games list with
 * the returned one and dispatching OnLoadCompletedGames.
 */
using Common;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;

namespace Services.Commands
{
	/// <summary>
	/// Load my completed games data handler.
	/// </summary>
	public class LoadMyCompletedGamesDataHandler : IResultHandler
	{
		public LoadMyCompletedGamesDataHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.LoadMyCompletedGamesData;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || gs.fact == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			}

			IList<CompletedCardGame> data = res.Data as IList<CompletedCardGame>;
			if ( data == null ) {
				return false;
			}

			// Replaces the whole list, while AddCompletedCardGameHandler appends one game.
			gs.completedGames = data;

			gs.Dispatch( "OnLoadCompletedGames" );

			return true;
		}
	}
}
