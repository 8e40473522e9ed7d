/*
 * Declares leaderboard operations keyed by a GameState: reading a user's, a global or a seasonal
 * leaderboard, replacing the global set, and updating leaderboards from a SportsCardGame.
 */
using System.Collections.Generic;

namespace Domain.CardGame {
    public interface ICardGameLeaderboardService {
        IList<UserLeaderboard> GetUserLeaderboard(GameState gs, string userId);
        UserLeaderboard GetGlobalLeaderboard(GameState gs, int id);
        IList<UserLeaderboard> GetGlobalLeaderboards(GameState gs);
        UserLeaderboard GetMyLeaderboardById(GameState gs, int lid, int season);
        void SetGlobalLeaderboards(GameState gs, IList<UserLeaderboard> list);
        void UpdateLeaderboardsAfterGame(GameState gs, SportsCardGame game);
    }
}
