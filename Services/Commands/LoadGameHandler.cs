/*
 * Handles the LoadGame reply by making the returned game the current one and dispatching
 * OnLoadedGame.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Load game handler.
	/// </summary>
	public class LoadGameHandler : IResultHandler
	{
		public LoadGameHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.LoadGame;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			}

			SportsCardGame scgRes = res.Data as SportsCardGame;
			if ( scgRes == null ) {
				return false;
			}
			// Accepted only when the game's Id equals the user's Id; otherwise state is untouched
			// and false is returned.
			if ( scgRes.Id != gs.user.Id ) {
				return false;
			}
			gs.game = scgRes;
			gs.Dispatch( "OnLoadedGame", scgRes);
			return true;
		}
	}
}
