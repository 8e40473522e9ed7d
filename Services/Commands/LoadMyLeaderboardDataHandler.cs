/*
 * Handles the LoadMyLeaderboardData reply by replacing the state's leaderboards with the returned
 * list and dispatching OnLoadLeaderboards.
 */
using Common;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;

namespace Services.Commands
{
	/// <summary>
	/// Load my leaderboard data handler.
	/// </summary>
	public class LoadMyLeaderboardDataHandler : IResultHandler
	{
		public LoadMyLeaderboardDataHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.LoadMyLeaderboardData;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || gs.fact == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			}

			// A missing or differently typed payload returns false and leaves the existing
			// leaderboards in place.
			IList<UserLeaderboard> data = res.Data as IList<UserLeaderboard>;
			if ( data == null ) {
				return false;
			}
			gs.leaderboards = data;

			gs.Dispatch( "OnLoadLeaderboards" );

			return true;
		}
	}
}
