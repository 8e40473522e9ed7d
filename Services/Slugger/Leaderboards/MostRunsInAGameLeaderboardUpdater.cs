/*
 * Three updaters that apply a game's "Runs" count to a leaderboard row, holding the raw figure in
 * Val1 and copying it into Score. The per-game updater keeps the highest single-game run count.
 * The season and lifetime updaters add each game's runs to Val1 and differ only in the id they
 * return. Each call counts the game in GamesPlayed first.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Slugger.Leaderboards
{
	public class MostRunsInAGameLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostRunsInAGameLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 1;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;
			int runs = igs.GetCount(gs, game, "Runs");

			// The comparison is against Val1, not Score; this code keeps the two equal. A tie
			// leaves both untouched.
			if (runs > ul.Val1)
			{
				ul.Val1 = runs;
				ul.Score = ul.Val1;
			}

		}

		#endregion
	}

	public class MostRunsInASeasonLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostRunsInASeasonLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 2;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;
			int runs = igs.GetCount(gs, game, "Runs");

			// Val1 holds the cumulative runs: games of 2 and then 3 runs give Val1 and Score of 5.
			ul.Val1 += runs;
			ul.Score = ul.Val1;
		}

		#endregion
	}

	public class MostRunsLifetimeLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostRunsLifetimeLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 3;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;
			int runs = igs.GetCount(gs, game, "Runs");

			ul.Val1 += runs;
			ul.Score = ul.Val1;
		}

		#endregion
	}
}
