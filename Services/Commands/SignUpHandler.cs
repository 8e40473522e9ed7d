/*
 * Handles the SignUp reply. A returned CardGameUser becomes the current user, is saved under the
 * local user id, and leads to the main menu with an OnLogin event. Any message, from the server or
 * the default when no user came back, shows the SignUp screen with it.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Sign up handler.
	/// </summary>
	public class SignUpHandler : IResultHandler
	{
		public SignUpHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.SignUp;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.fact == null || res == null ) {
				return false;
			} 
			CardGameUser user = res.Data as CardGameUser;
			string msg = "";
			if ( user == null ) {
				if ( String.IsNullOrEmpty( res.Msg ) ) {
					msg = "No user was found";
				}
				else {
					msg = res.Msg;
				}
			}
			else {
				gs.user = user;
			}
			using ( var userRepo = gs.repoFact.Find<CardGameUser>() ) {
				ICardGameUserService ucs = gs.fact.GetInstance<ICardGameUserService>();
				// Saved only when a user came back.
				if ( user != null ) {
					userRepo.Save( user, ucs.LocalUserId );
				}

				if ( !String.IsNullOrEmpty( res.Msg ) ) {
					msg = res.Msg;
				}
				IScreenService screenServ = gs.fact.GetInstance<IScreenService>();
				// There is no early return: a reply with both a user and a message shows the
				// SignUp screen with the message, then the MainMenu, and dispatches OnLogin.
				if ( !String.IsNullOrEmpty( msg ) ) {
					screenServ.RemoveAllScreens( gs, true, false );
					screenServ.ShowScreen( gs, "SignUp", true, msg );
				}
				if ( user != null ) {
					screenServ.ShowScreen( gs, "MainMenu", false );
					gs.Dispatch( "OnLogin" );
				}
				return true;
			}
		}
	}
}
