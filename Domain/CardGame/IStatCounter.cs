/*
 * Each implementation names one statistic and counts it for a game.
 */
namespace Domain.CardGame {
    public interface IStatCounter {
        string GetStatName();

        int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs);
    }
}
