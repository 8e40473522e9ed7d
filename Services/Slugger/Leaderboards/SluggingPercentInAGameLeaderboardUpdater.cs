/*
 * Slugging-percentage leaderboards, scored as total bases divided by at-bats.
 * SluggingTotalCalculator weights a game's BaseHit, Double, Triple and HomeRun counts 1 to 4 to
 * get total bases, and each updater pairs that with the "AtBats" count. The per-game updater keeps
 * the best single-game ratio and stores the bases and at-bats behind it in Val1 and Val2. The
 * season and lifetime updaters add bases and at-bats into Val1 and Val2 and recompute the ratio
 * from those sums, so the score is a ratio of totals rather than an average of per-game ratios.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Slugger.Leaderboards
{
	public class SluggingPercentInAGameLeaderboardUpdater : ILeaderboardUpdater
	{
		public SluggingPercentInAGameLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 16;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;

			SluggingTotalCalculator stc = new SluggingTotalCalculator();
			int totalBases = stc.GetSluggingTotal(gs, game, igs);
			
			int totalAB = igs.GetCount(gs, game, "AtBats");
			// A game with no at-bats still counts in GamesPlayed but cannot change the best ratio,
			// and the early return avoids dividing by zero.
			if (totalAB < 1)
				return;

			// Multiplying by 1.0 forces floating-point division: 5 bases over 4 at-bats gives
			// 1.25, where integer division would give 1.
			double sluggingPercent = 1.0 * totalBases / totalAB;

			if (sluggingPercent > ul.Score)
			{
				ul.Val1 = totalBases;
				ul.Val2 = totalAB;
				ul.Score = sluggingPercent;
			}
		}

		#endregion
	}

	public class SluggingPercentInASeasonLeaderboardUpdater : ILeaderboardUpdater
	{
		public SluggingPercentInASeasonLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 17;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;

			SluggingTotalCalculator stc = new SluggingTotalCalculator();
			int totalBases = stc.GetSluggingTotal(gs, game, igs);

			int totalAB = igs.GetCount(gs, game, "AtBats");

			// Totals are added before the zero check, so the running sums stay current even when
			// Score is not recomputed.
			ul.Val1 += totalBases;
			ul.Val2 += totalAB;

			if (ul.Val2 < 1)
				return;

			// Ratio of sums: games of 3 bases in 4 at-bats and 1 base in 4 at-bats give 4/8 = 0.5.
			double sluggingPercent = 1.0 * ul.Val1 / ul.Val2;
			ul.Score = sluggingPercent;
		}

		#endregion
	}

	public class SluggingPercentLifetimeLeaderboardUpdater : ILeaderboardUpdater
	{
		public SluggingPercentLifetimeLeaderboardUpdater()
		{
		}

		#region ILeaderboardUpdater Members

		public int GetLeaderboardTypeId()
		{
			return 18;
		}

		public void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
		{
			ul.GamesPlayed ++;

			SluggingTotalCalculator stc = new SluggingTotalCalculator();
			int totalBases = stc.GetSluggingTotal(gs, game, igs);

			int totalAB = igs.GetCount(gs, game, "AtBats");

			ul.Val1 += totalBases;
			ul.Val2 += totalAB;

			if (ul.Val2 < 1)
				return;

			double sluggingPercent = 1.0 * ul.Val1 / ul.Val2;
			ul.Score = sluggingPercent;
		}

		#endregion
	}

	public class SluggingTotalCalculator
	{
		public SluggingTotalCalculator()
		{
			
		}

		/// <summary>
		/// Returns 0 when any argument is null instead of throwing. For example, 2 singles, 1
		/// double and 1 home run give 2 + 2 + 4 = 8 total bases.
		/// </summary>
		public int GetSluggingTotal(GameState gs, SportsCardGame game, ICardGameService igs)
		{
			if (gs == null || game == null || igs == null)
				return 0;

			int singles = igs.GetCount(gs, game, "BaseHit");
			int doubles = igs.GetCount(gs, game, "Double");
			int triples = igs.GetCount(gs, game, "Triple");
			int homers = igs.GetCount(gs, game, "HomeRun");

			return singles + doubles*2 + triples*3 + homers*4;
		}

	}
}
