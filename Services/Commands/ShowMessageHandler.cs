/*
 * Handles a ShowMessage reply by dispatching ShowBigFadeMessage with the server's text.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Show message handler.
	/// </summary>
	public class ShowMessageHandler : IResultHandler
	{
		public ShowMessageHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.ShowMessage;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( res == null ) {
				return false;
			} 
			// An empty message shows nothing but still returns true.
			if ( gs != null && !String.IsNullOrEmpty( res.Msg ) ) {
				gs.Dispatch( "ShowBigFadeMessage", res.Msg );
			}
			return true;
		}
	}
}
