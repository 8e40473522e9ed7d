/*
 * Declares the per-card flow of a SportsCardGame: starting a card's timer, turning answers into a
 * result string, adding it to the last card, scoring, and finishing the game, with or without
 * failures.
 */
namespace Domain.CardGame {
    public interface ICardGameService {
        void SaveGame(GameState gs, SportsCardGame cg);
        int GetCount(GameState gs, SportsCardGame game, string category);
        /// <summary>
        /// imageSize and cardImageType have defaults, so callers may pass only the state, game and
        /// card.
        /// </summary>
        string GetCardURL(GameState gs, SportsCardGame game, Card card, string imageSize="", int cardImageType = 1);
        Card GetLastCard(SportsCardGame game);
        void FinishGameWithFailures(GameState gs, SportsCardGame game);
        int GetScoreTypeFromResult(string result);
        Card RemoveBadCard(GameState gs, SportsCardGame game, string cardId);
        string GetResultFromAnswers(GameState gs, SportsCardGame game, int secondsLeft, int[] answers);
        /// <summary>
        /// Unlike GetResultFromAnswers, this takes no state or game; the result comes only from the
        /// correctness values passed in.
        /// </summary>
        string GetResultFromCorrectAnswers(bool gotNameCorrect, int totalCorrect, bool[] isCorrectAnswer);
        string GetFailureResult();
        bool AddResultToLastCard(GameState gs, SportsCardGame game, int secondsLeft, string result);
        string SetCardStartTime(GameState gs, SportsCardGame game, Card card, string cardId);
        void UpdateScoreAfterCard(GameState gs, SportsCardGame game);
        CardScore AddCardScore(Card card, int basePoints, int count, int scoreTypeId, string reason);
        int GetPoints(GameState gs, SportsCardGame game);
        int GetResultCount(GameState gs, SportsCardGame game, string result);
        int GetSamePreviousResultCountFromEnd(GameState gs, SportsCardGame game);
        void FinishGame(GameState gs, SportsCardGame game);
        /// <summary>
        /// The record built here is then filled by SetCompletedCardGameData.
        /// </summary>
        CompletedCardGame CreateCompletedCardGame();
        void SetCompletedCardGameData(GameState gs, SportsCardGame game, CompletedCardGame ccg);
    }
}
