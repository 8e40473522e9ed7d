/*
 * Handles the AddCompletedCardGame reply by appending the returned completed game to the state's
 * list and dispatching OnLoadCompletedGames.
 */
using Common;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;

namespace Services.Commands
{
	/// <summary>
	/// Add completed card game handler.
	/// </summary>
	public class AddCompletedCardGameHandler : IResultHandler
	{
		public AddCompletedCardGameHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.AddCompletedCardGame;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			// Failed results or a missing user return false without touching state.
			if ( gs == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			} 
			CompletedCardGame ccg = res.Data as CompletedCardGame;
			if ( ccg == null ) {
				return false;
			}
			// The first completed game creates the list.
			if ( gs.completedGames == null ) {
				gs.completedGames = new List<CompletedCardGame>();
			}
			gs.completedGames.Add( ccg );
			gs.Dispatch( "OnLoadCompletedGames" );
			return true;
		}
	}
}
