/*
 * Handles the ForgotPassword reply by returning the player to the Login screen with a message.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Forgot password handler.
	/// </summary>
	public class ForgotPasswordHandler : IResultHandler
	{
		public ForgotPasswordHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.ForgotPassword;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.fact == null || res == null ) {
				return false;
			} 
			string msg = res.Msg;
			// A server message is shown as is; only when it is empty is a fixed text chosen by Ok.
			if ( String.IsNullOrEmpty( msg ) ) {
				if ( res.Ok ) {
					msg = "Email sent";
				}
				else {
					msg = "Error on server, contact customer support";
				}
			}
			IScreenService screenServ = gs.fact.GetInstance<IScreenService>();
			// Runs for both success and failure, so the Login screen always appears once state and
			// factory exist.
			screenServ.ShowScreen( gs, "Login", true, msg );
			return true;
		}
	}
}
