/*
 * Turns the stat counts of one finished game into an update of a user's leaderboard row, with one
 * updater class per leaderboard type id. Each updater counts the game in GamesPlayed, reads a
 * named count through ICardGameService.GetCount and writes Val1, Val2 and Score. The in-a-game
 * classes keep only the user's best single game, while the season and lifetime classes add each
 * game's counts to running totals. Ids come in groups of three for game, season and lifetime: 4 to
 * 6 hits, 7 to 9 home runs, 10 to 12 grand slams, 13 to 15 batting average.
 */
using Domain;
using Domain.CardGame;

namespace Services.Slugger.Leaderboards
{
    public class BattingAverageInAGameLeaderboardUpdater : ILeaderboardUpdater
    {
        public BattingAverageInAGameLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            // Fixed id that ties this updater to its leaderboard type.
            return 13;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            // GamesPlayed rises even for a game with no at-bats, which leaves the record
            // unchanged.
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            int atbats = igs.GetCount(gs, game, "AtBats");
            // Skipping a game with zero at-bats avoids dividing by zero; such a game cannot
            // replace the record.
            if (atbats < 1) return;

            // Multiplying by 1.0 forces floating-point division: 3 hits in 4 at-bats gives 0.75,
            // where integer division would give 0.
            double battingAverage = (1.0 * hits) / atbats;
            // Only a higher average replaces the record, and Val1 and Val2 then hold that game's
            // hits and at-bats; 0.75 beats a stored 0.5, while a tie keeps the older game.
            if (battingAverage > ul.Score)
            {
                ul.Val1 = hits;
                ul.Val2 = atbats;
                ul.Score = battingAverage;
            }
        }
    }

    public class BattingAverageInASeasonLeaderboardUpdater : ILeaderboardUpdater
    {
        public BattingAverageInASeasonLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 14;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            int atbats = igs.GetCount(gs, game, "AtBats");

            // Totals live in Val1 and Val2 and the average is recomputed from them rather than
            // averaged per game: 10 for 40 plus a 2 for 4 game gives 12/44, about 0.273.
            ul.Val1 += hits;
            ul.Val2 += atbats;
            // Until any at-bats are recorded, Score is left as it was.
            if (ul.Val2 < 1) return;

            double battingAverage = (1.0 * ul.Val1) / ul.Val2;
            ul.Score = battingAverage;
        }
    }

    public class BattingAverageLifetimeLeaderboardUpdater : ILeaderboardUpdater
    {
        public BattingAverageLifetimeLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 15;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            int atbats = igs.GetCount(gs, game, "AtBats");

            // Same running totals as the season updater: hits in Val1, at-bats in Val2, Score
            // recomputed from the sums.
            ul.Val1 += hits;
            ul.Val2 += atbats;
            if (ul.Val2 < 1) return;

            double battingAverage = (1.0 * ul.Val1) / ul.Val2;
            ul.Score = battingAverage;
        }
    }

    public class MostGrandSlamsInAGameLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostGrandSlamsInAGameLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 10;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int slams = igs.GetCount(gs, game, "GrandSlams");
            // Compared with Val1, the best single-game count so far; a game equal to the record
            // changes nothing.
            if (slams > ul.Val1)
            {
                ul.Val1 = slams;
                ul.Score = ul.Val1;
            }
        }
    }

    public class MostGrandSlamsInASeasonLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostGrandSlamsInASeasonLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 11;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int slams = igs.GetCount(gs, game, "GrandSlams");
            // Running total: 1 slam added to a stored 3 makes Val1 and Score 4.
            ul.Val1 += slams;
            ul.Score = ul.Val1;
        }
    }

    public class MostGrandSlamsLifetimeLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostGrandSlamsLifetimeLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 12;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int slams = igs.GetCount(gs, game, "GrandSlams");
            // Same as the season updater: each game's slams are added to Val1 and copied into
            // Score.
            ul.Val1 += slams;
            ul.Score = ul.Val1;
        }
    }

    public class MostHitsInAGameLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHitsInAGameLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 4;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            // Keeps the best single-game hit count; 3 hits replace a stored 2, while 2 hits leave
            // it.
            if (hits > ul.Val1)
            {
                ul.Val1 = hits;
                ul.Score = ul.Val1;
            }
        }
    }

    public class MostHitsInASeasonLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHitsInASeasonLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 5;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            // Adds this game's hits to the stored total and copies the total into Score.
            ul.Val1 += hits;
            ul.Score = ul.Val1;
        }
    }

    public class MostHitsLifetimeLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHitsLifetimeLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 6;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hits = igs.GetCount(gs, game, "Hits");
            // Same running total as the season hits updater.
            ul.Val1 += hits;
            ul.Score = ul.Val1;
        }
    }

    public class MostHomeRunsInAGameLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHomeRunsInAGameLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 7;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hr = igs.GetCount(gs, game, "HomeRun");
            // Keeps the highest home-run count of any single game in Val1 and Score.
            if (hr > ul.Val1)
            {
                ul.Val1 = hr;
                ul.Score = ul.Val1;
            }
        }
    }

    public class MostHomeRunsInASeasonLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHomeRunsInASeasonLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 8;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hr = igs.GetCount(gs, game, "HomeRun");
            // Home runs add up in Val1, and Score is copied from the total.
            ul.Val1 += hr;
            ul.Score = ul.Val1;
        }
    }

    public class MostHomeRunsLifetimeLeaderboardUpdater : ILeaderboardUpdater
    {
        public MostHomeRunsLifetimeLeaderboardUpdater()
        {
        }

        public int GetLeaderboardTypeId()
        {
            return 9;
        }

        public void UpdateLeaderboard(Domain.GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul)
        {
            ul.GamesPlayed++;
            int hr = igs.GetCount(gs, game, "HomeRun");
            // Same accumulation as the season home-run updater.
            ul.Val1 += hr;
            ul.Score = ul.Val1;
        }
    }
}
