/*
 * Handles the LoadGlobalLeaderboardData reply by handing the leaderboards to the leaderboard
 * service and dispatching OnLoadLeaderboards.
 */
using Common;
using Domain;
using Domain.CardGame;
using System.Collections.Generic;

namespace Services.Commands
{
	/// <summary>
	/// Load global leaderboard data handler.
	/// </summary>
	public class LoadGlobalLeaderboardDataHandler : IResultHandler
	{
		public LoadGlobalLeaderboardDataHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.LoadGlobalLeaderboardData;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || gs.fact == null || gs.user == null || res == null || !res.Ok ) {
				return false;
			}

			ICardGameLeaderboardService lbServ = gs.fact.GetInstance<ICardGameLeaderboardService>();
			// The cast yields null when the data is not an IList<UserLeaderboard>, and that null
			// is passed to the service as is.
			lbServ.SetGlobalLeaderboards( gs, res.Data as IList<UserLeaderboard> );

			gs.Dispatch( "OnLoadLeaderboards" );
			return true;
		}
	}
}
