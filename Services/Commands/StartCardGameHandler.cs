/*
 * Handles the StartCardGame reply by making the returned game the current one and dispatching
 * OnStartedGame.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Start card game handler.
	/// </summary>
	public class StartCardGameHandler : IResultHandler
	{
		public StartCardGameHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.StartCardGame;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			}

			SportsCardGame scgRes = res.Data as SportsCardGame;
			if ( scgRes == null ) {
				return false;
			}
			// Accepted only when the game's UserId equals the current user's Id; otherwise state
			// is untouched and false is returned.
			if ( scgRes.UserId != gs.user.Id ) {
				return false;
			}
			gs.game = scgRes;
			gs.Dispatch( "OnStartedGame", scgRes);
			return true;
		}
	}
}
