/*
 * Handles a SendInternalMessage reply by writing its message and data to the console.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Send internal message handler.
	/// </summary>
	public class SendInternalMessageHandler : IResultHandler
	{
		public SendInternalMessageHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.SendInternalMessage;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			// The state is never used, so this works even with a null state.
			if ( res == null ) {
				return false;
			} 
			Console.WriteLine( "Msg: "+res.Msg+"--"+res.Data );
			return true;
		}
	}
}
