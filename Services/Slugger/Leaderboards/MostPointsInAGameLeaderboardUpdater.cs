/*
 * Three leaderboard updaters that fold one game's "Points" count, read through the card game
 * service, into a user's leaderboard row. Each counts the game in GamesPlayed before scoring and
 * reports a fixed type id so a caller can select it. The per-game updater keeps the best
 * single-game total in Score, while the season and lifetime updaters add every game's points to
 * Score and differ only in the id they return.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Slugger.Leaderboards
{
	public class MostPointsInAGameLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostPointsInAGameLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 19;
		}

		/// <summary>
		/// Changes ul in place and returns nothing; only gs, game and igs are used to read the
		/// count, and data and lt are not read here.
		/// </summary>
		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed++;
			
			int myPoints = igs.GetCount(gs, game, "Points");
			// Strict greater-than keeps the old best on a tie: with Score 1200, a 1200-point game
			// leaves Score unchanged, though GamesPlayed still rises.
			if (myPoints > ul.Score)
			{
				ul.Score = myPoints;
			}
		}

		#endregion
	}

	public class MostPointsInASeasonLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostPointsInASeasonLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 20;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed++;

			int myPoints = igs.GetCount(gs, game, "Points");
			// Running total: games of 300 and 450 points leave Score at 750.
			ul.Score += myPoints;
		}

		#endregion
	}

	public class MostPointsLifetimeLeaderboardUpdater : ILeaderboardUpdater
	{
		public MostPointsLifetimeLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 21;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed++;

			int myPoints = igs.GetCount(gs, game, "Points");
			ul.Score += myPoints;
		}

		#endregion
	}
}
