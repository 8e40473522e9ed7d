/*
 * Handles the RemoveBadCard reply by checking only that a successful result carries a Card; it
 * changes no state.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Remove bad card handler.
	/// </summary>
	public class RemoveBadCardHandler : IResultHandler
	{
		public RemoveBadCardHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.RemoveBadCard;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || gs.fact == null || res == null || !res.Ok ) {
				return false;
			} 
			Card card = res.Data as Card;
			if ( card != null ) {
				// True only for a successful result holding a Card; every other case returns
				// false.
				return true;
			}
			else {
				return false;
			}
		}
	}
}
