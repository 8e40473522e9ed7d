/*
 * Builds a game state through the real setup service and then swaps in a small fixed data set: six
 * score types, one game type and 21 leaderboards, so that scoring tests get predictable numbers.
 * Dispatch is overridden to record event names instead of raising them. Play runs one card through
 * the card service's answer, result and score steps, in that order, and each call works on the
 * game held by this state.
 */
using System.Collections.Generic;
using Common;
using Domain;
using Domain.CardGame;

namespace CardSlugger.Tests
{
    /// <summary>
    /// A GameState wired the way SetupService wires the game, with the score types, one game type and
    /// the leader boards of the seed data; it records what is dispatched.
    /// </summary>
    public class RulesGameState : GameState
    {
        /// <summary>
        /// Holds one entry per dispatch. Each entry is the event name, followed by ":" and the
        /// first argument when that argument is not null. Tests search this list for expected
        /// events.
        /// </summary>
        public List<string> Dispatched = new List<string>();

        public RulesGameState(bool isServer, int innings = 3, string env = "Dev")
        {
            IsServer = isServer;
            fact = new ObjectFactory();
            repoFact = new LocalRepositoryFactory();
            settings = new GameSettings();
            rs = new ResultSet();
            // SetupGame runs first, so the service overrides and settings it registers stay in
            // place. The data object built below is assigned to data afterwards.
            new Services.SetupService().SetupGame(fact, repoFact, settings, env, "Slugger");

            CardGameData cgd = new CardGameData();
            // Score types get Ids 1 to 6 in array order, so Id 1 is worth 50 points and Id 6 is
            // worth 5000.
            int[] points = { 50, 500, 750, 1000, 10000, 5000 };
            for (int i = 0; i < points.Length; i++) cgd.CardScoreTypes.Add(new CardScoreType { Id = i + 1, Points = points[i] });
            cgd.GameTypes.Add(new CardGameType { Id = 1, GameInnings = innings });
            cgd.AddSetting("Game1GameInnings", innings.ToString());
            // Types 3, 6, 9 and so on up to 21 are not seasonal. Types 1 to 18 are per game type
            // and attach to game type 1, while types 19 to 21 use game type 5. Each board Id is
            // 100 plus its type, so type 19 becomes board 119, the one the tests read.
            for (int lt = 1; lt <= 21; lt++)
            {
                bool perGame = lt < 19;
                cgd.LeaderboardTypes.Add(new CardGameLeaderboardType { Id = lt, IsSeasonal = lt % 3 != 0, IsPerGameType = perGame });
                cgd.Leaderboards.Add(new CardGameLeaderboard { Id = 100 + lt, CardLeaderboardTypeId = lt, CardGameTypeId = perGame ? 1 : 5 });
            }
            data = cgd;
            // The user and the game share the Id "u1", so repository lookups by "u1" find this
            // user's rows.
            user = new CardGameUser { Id = "u1" };
            game = new SportsCardGame { Id = "u1", UserId = "u1", GameTypeId = 1 };
        }

        public override void Dispatch(string name, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null)
        {
            // Only arg1 is kept. For example, Dispatch("ShowError", "x") records "ShowError:x",
            // and a call with no argument records just the name.
            Dispatched.Add(name + (arg1 == null ? string.Empty : ":" + arg1));
        }

        public ICardGameService Cards { get { return fact.GetInstance<ICardGameService>(); } }

        /// <summary>
        /// Adds a card whose first question is the player's name, answered right for the first `right` questions.
        /// </summary>
        public Card Play(int right, int secondsLeft = 10)
        {
            // The Id mixes the number of cards already in the game with a random number, so each
            // card played in a test gets its own Id.
            Card card = new Card { Id = "c" + game.Cards.Count + "_" + NextInt(100000) };
            int[] answers = new int[4];
            for (int q = 0; q < 4; q++)
            {
                // Every question's correct answer is index 2. Answering 2 counts as right and 1 as
                // wrong, so Play(2) answers the Player question and the first Year question
                // correctly.
                card.Questions.Add(new CardQuestionSet { Category = q == 0 ? "Player" : "Year", CorrectAnswerId = 2, Answers = new List<string> { "a", "b", "c", "d" } });
                answers[q] = q < right ? 2 : 1;
            }
            game.Cards.Add(card);
            // The card is added to the game before these three calls, so it is the last card they
            // act on. The result string feeds AddResultToLastCard, and the score is updated only
            // after the result is stored.
            string result = Cards.GetResultFromAnswers(this, game, secondsLeft, answers);
            Cards.AddResultToLastCard(this, game, secondsLeft, result);
            Cards.UpdateScoreAfterCard(this, game);
            return card;
        }
    }
}
