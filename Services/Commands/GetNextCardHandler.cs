/*
 * Handles the GetNextCard reply by passing a returned card to the CardGameUIHandler; a failed or
 * card-less reply clears the current game and dispatches ShowDownloadError.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Get next card handler.
	/// </summary>
	public class GetNextCardHandler : IResultHandler
	{
		public GetNextCardHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.GetNextCard;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || gs.fact == null ) {
				return false;
			} 
			if ( res == null ) {
				return false;
			}
			Card card = res.Data as Card;
			if ( card != null && res.Ok ) {
				Services.CardGame.CardGameUIHandler cgh = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
				cgh.OnDownloadCard( gs, card );
			}
			else {
				gs.game = null;
				gs.Dispatch( "ShowDownloadError" );
			}
			// Returns true on both paths; false only for missing state or result.
			return true;
		}
	}
}
