/*
 * Each implementation names a leaderboard type id and updates one UserLeaderboard from a game.
 */
namespace Domain.CardGame {
    public interface ILeaderboardUpdater {
        int GetLeaderboardTypeId();
        void UpdateLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, CardGameLeaderboardType lt, UserLeaderboard ul);
    }
}
