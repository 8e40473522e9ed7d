/*
 * Handles an OnError result, from the server or from ClientCommandService.ShowError, by
 * dispatching ShowError with the result's text.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// On error handler.
	/// </summary>
	public class OnErrorHandler : IResultHandler
	{
		public OnErrorHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.OnError;

		}

		public bool HandleResult ( GameState gs, Result res ) {
            gs.Dispatch("log", "OnError1");
            if (res == null || gs == null || gs.fact == null) {
				return false;
			} 
			// Joins Msg and Data with " -- "; a null Data adds nothing after the separator.
			string msg = res.Msg + " -- " + res.Data;
			gs.Dispatch( "ShowError", msg );
            
			return true;
		}
	}
}
