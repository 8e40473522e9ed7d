/*
 * Provides shared card-game rules that concrete game services extend: grading answers on the
 * newest card, recording results and start times, counting results and points, and saving,
 * finishing and deleting games. Derived classes supply the scoring and failure values through
 * abstract methods. Finishing a game sets the game-over flag, saves a completed-game record,
 * updates leaderboards, reports the record in the result set, and only then deletes the game. Stat
 * counters are found by reflection in a namespace built from the GamePrefix setting and cached on
 * first use.
 */
namespace Services.CardGame
{
    using Domain;
    using Domain.CardGame;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    public abstract class CardGameService : ICardGameService
    {
        /// <summary>
        /// Maps stat name to counter and is built once by CreateCounterDictionary; once set, even
        /// to an empty dictionary, it is never rebuilt.
        /// </summary>
        private IDictionary<string, IStatCounter> _statCounters;

        private int times = 0;

        public CardGameService() {
        }

        /// <summary>
        /// Returns the same fixed image address whatever card, size or image type is passed;
        /// derived classes can override it.
        /// </summary>
        public virtual string GetCardURL(GameState gs, SportsCardGame game, Card card, string imageSize="", int cardImageType=1) {
            return "http://www.games.example/images/buttons/AboutButton.png";
        }

        /// <summary>
        /// Grades only the last card in the game, and only while it has no result. Missing inputs,
        /// an empty deck, an already scored card or a card without questions give the failure
        /// result.
        /// </summary>
        public virtual string GetResultFromAnswers(GameState gs, SportsCardGame game, int secondsLeft, int[] answers) {
            if (gs == null || game == null) {
                return GetFailureResult();
            }
            if (answers == null) {
                return GetFailureResult();
            }
            if (game.Cards == null || game.Cards.Count < 1) {
                return GetFailureResult();
            }
            var card = game.Cards[game.Cards.Count-1];
            if (!string.IsNullOrEmpty(card.Result)) {
                return GetFailureResult();
            }
            if (card.Questions == null) {
                return GetFailureResult();
            }
            // A short answer array is padded with -1 so each question has a slot; for example,
            // three questions and answers [2] become [2, -1, -1]. A longer array is kept, and
            // entries past the question count are never graded.
            if (card.Questions.Count > answers.Length) {
                var newAnswers = new int[card.Questions.Count];
                for (var i = 0; i < newAnswers.Length; i++) {
                    newAnswers[i] = -1;
                }
                for (var i = 0; i < answers.Length; i++) {
                    newAnswers[i] = answers[i];
                }
                answers = newAnswers;
            }
            var data = gs.data as CardGameData;
            if (data == null) {
                return GetFailureResult();
            }
            // Count correct, see if first answer (career, team name) is correct.
            bool gotNameCorrect = false;
            int totalCorrect = 0;
            Boolean[] isCorrectAnswer = new bool[answers.Length];
            for (int i = 0; i < answers.Length && i < card.Questions.Count; i++) {
                var cqs = card.Questions[i];
                // An answer is correct when its id matches the question's correct id and the
                // question has an answer list. A correct answer to a question whose category is
                // name or player, in any letter case, also sets gotNameCorrect.
                if (cqs.CorrectAnswerId == answers[i] && cqs.Answers != null) {
                    if (cqs.Category != null) {
                        if (cqs.Category.ToLower() == "name" || cqs.Category.ToLower() == "player") {
                            gotNameCorrect = true;
                        }
                    }
                    totalCorrect++;
                    isCorrectAnswer[i] = true;
                }
            }
            // The flags array has one slot per answer, so it can be longer than the question list;
            // the extra slots stay false.
            return GetResultFromCorrectAnswers(gotNameCorrect, totalCorrect, isCorrectAnswer);
        }

        /// <summary>
        /// Derived classes score the newest card and may set GameIsOver; FinishGameWithFailures
        /// depends on that to stop.
        /// </summary>
        public abstract void UpdateScoreAfterCard(GameState gs, SportsCardGame game);

        public abstract string GetResultFromCorrectAnswers(bool gotNameCorrect, int totalCorrect, bool[] isCorrectAnswer);

        /// <summary>
        /// Gives the result string for any card that could not be graded; it also marks the filler
        /// cards added by FinishGameWithFailures.
        /// </summary>
        public abstract string GetFailureResult();

        public abstract int GetScoreTypeFromResult(string result);

        /// <summary>
        /// UpdateGameOnSave runs first, so anything it sets on the game is part of the saved
        /// record.
        /// </summary>
        public virtual void SaveGame(GameState gs, SportsCardGame cg) {
            if (gs == null || gs.repoFact == null || gs.fact == null || cg == null) {
                return;
            }
            UpdateGameOnSave(gs, cg);
            using (var rep = gs.repoFact.Find<SportsCardGame>()) {
                rep.Save(cg);
            }
        }

        // Override in derived classes to add additional metadata:
        public virtual void UpdateGameOnSave(GameState gs, SportsCardGame cg) {
        }

        /// <summary>
        /// Deleting means setting GameIsOver. On a server, the cards are also emptied, the game is
        /// saved, and the game state's current game is cleared if it is this game. On a client,
        /// only the flag changes.
        /// </summary>
        public virtual void DeleteGame(GameState gs, SportsCardGame cg) {
            if (gs == null || gs.fact == null || gs.repoFact == null) {
                return;
            }
            // This means 'delete'..
            cg.GameIsOver = true;
            if (gs.IsServer) {
                cg.Cards = new List<Card>();
                using (var rep = gs.repoFact.Find<SportsCardGame>()) {
                    rep.Save(cg);
                }
            }
            // Remove pointer to game:
            if (gs.IsServer && gs.game == cg) {
                gs.game = null;
            }
        }

        /// <summary>
        /// Returns an empty string on success, or a message for the first failed check: the card
        /// must exist, be unscored, have the given id, and have neither its start time nor its end
        /// time set.
        /// </summary>
        public virtual string SetCardStartTime(GameState gs, SportsCardGame game, Card card, string cardId) {
            if (card == null) {
                return "Card doesn't exist";
            }
            if (!string.IsNullOrEmpty(card.Result)) {
                return "Card has been scored";
            }
            if (card.Id != cardId) {
                return "This isn't the latest card";
            }
            if (card.StartTime != DateTime.MinValue || card.EndTime != DateTime.MinValue) {
                return "This card was already started";
            }
            card.StartTime = DateTime.UtcNow;
            return "";
        }

        /// <summary>
        /// Removes an unscored card, found by id, from the game and saves the game at once; returns
        /// the removed card, or null if nothing was removed.
        /// </summary>
        public Card RemoveBadCard(GameState gs, SportsCardGame game, string cardid) {
            if (gs == null || game == null) {
                return null;
            }
            var card = game.GetCardById(cardid);
            if (card == null) {
                return null;
            }
            if (!string.IsNullOrEmpty(card.Result)) {
                return null;
            }
            if (game.Cards == null || !game.Cards.Contains(card)) {
                return null;
            }
            game.Cards.Remove(card);  
            SaveGame(gs, game);
            return card;
        }

        /// <summary>
        /// Appends failure cards and rescores after each one until the derived scoring ends the
        /// game, stopping after 100 cards in any case. For example, if a game ends after three
        /// failures, three cards are added.
        /// </summary>
        public virtual void FinishGameWithFailures(GameState gs, SportsCardGame game) {
            if (gs == null || game == null || game.GameIsOver) {
                return;
            }
            // Loop until it fails:
            var times = 0;
            if (game.Cards == null) {
                game.Cards = new List<Card>();
            }
            while(times++ < 100 && !game.GameIsOver) {
                var card = new Card();
                // Each filler card gets a random non-negative numeric id.
                card.Id = new System.Random().Next().ToString();
                card.Result = GetFailureResult();
                game.Cards.Add(card);
                UpdateScoreAfterCard(gs, game);
            }
        }

        /// <summary>
        /// Returns the newest card, or null when there are none.
        /// </summary>
        public Card GetLastCard(SportsCardGame game) {
            if (game == null || game.Cards == null || game.Cards.Count < 1) {
                return null;
            }
            return game.Cards[game.Cards.Count-1];
        }

        /// <summary>
        /// A result is set only once per card: returns false if the last card already has one, and
        /// otherwise stores the result, the seconds left and the UTC end time.
        /// </summary>
        public virtual bool AddResultToLastCard(GameState gs, SportsCardGame game, int secondsLeft, string result) {
            if (gs == null || game == null || game.Cards == null || game.Cards.Count < 1) {
                return false;
            }
            var card = game.Cards[game.Cards.Count - 1];
            if (!string.IsNullOrEmpty(card.Result)) {
                return false;
            }
            card.Result = result;
            card.TimeLeft = secondsLeft;
            card.EndTime = DateTime.UtcNow;
            return true;
        }

        /// <summary>
        /// The steps run in a fixed order. GameIsOver is set first because the leaderboard update
        /// ignores unfinished games. DeleteGame runs last because, on a server, it clears the cards
        /// that the score and leaderboard updates read.
        /// </summary>
        public virtual void FinishGame(GameState gs, SportsCardGame game) {
            if (gs == null || gs.repoFact == null || gs.user == null || game == null) {
                return;
            }
            // Mark as game over
            game.GameIsOver = true;
            gs.finishedGame = game;

            // Create CompletedCardGame:
            var ccg = CreateCompletedCardGame();
            SetCompletedCardGameData(gs, game, ccg);
            using (var rep = gs.repoFact.Find<CompletedCardGame>()) {
                rep.Save(ccg);
            }
            // Update user stats and leaderboard too:
            var leaderboardService = gs.fact.GetInstance<ICardGameLeaderboardService>();
            leaderboardService.UpdateLeaderboardsAfterGame(gs, game);

            // Send 'CompletedCardGame' in result set.
            if (gs.rs != null) {
                gs.rs.AddResult(new Result() { 
                    Name = Common.CommandList.AddCompletedCardGame, 
                    Ok = true, 
                    Data = ccg });
            }
            // Now, delete the actual game:
            DeleteGame(gs, game); 
        }

        /// <summary>
        /// Fills the record with a new id, the local finish time, the user, the game type and the
        /// game's score.
        /// </summary>
        public virtual void SetCompletedCardGameData(GameState gs, SportsCardGame game, CompletedCardGame ccg) {
            if (gs == null || game == null || ccg == null) {
                return;
            }
            ccg.FinishDate = DateTime.Now;
            ccg.UserId = gs.user.Id;
            ccg.Id = Common.HashUtils.NewGuid();
            ccg.GameTypeId = game.GameTypeId;
            ccg.Points = game.GetScore();
        }

        public virtual CompletedCardGame CreateCompletedCardGame() {
            // Override for special game...
            return new CompletedCardGame();
        }

        /// <summary>
        /// Returns 0 when any input is missing, no counter is registered for the category, the
        /// counter reports another name, or the game data is not CardGameData; otherwise the
        /// counter computes the count.
        /// </summary>
        public virtual int GetCount(GameState gs, SportsCardGame game, string category) {
            if (gs == null || game == null || string.IsNullOrEmpty(category)) {
                return 0;
            }
            var statCounter = GetCounterForStat(gs, category);
            if (statCounter == null) {
                return 0;
            }
            if (statCounter.GetStatName() != category) {
                return 0;
            }
            var data = gs.data as CardGameData;
            if (data == null) {
                return 0;
            }
            return statCounter.GetCount(gs, game, data, this);
        }

        public IStatCounter GetCounterForStat(GameState gs, string category) {
            if (string.IsNullOrEmpty(category)) {
                return null;
            }
            CreateCounterDictionary(gs);
            if (_statCounters == null) {
                return null;
            }
            if (!_statCounters.ContainsKey(category)) {
                return null;
            }
            return _statCounters[category];
        }

        /// <summary>
        /// Works like the leaderboard updater scan: types whose full name contains
        /// Services.&lt;GamePrefix&gt;.Stats. and that implement IStatCounter are created and keyed
        /// by their stat name. Counters with an empty name are skipped, and for duplicate names the
        /// later type wins.
        /// </summary>
        private void CreateCounterDictionary(GameState gs) {
            if (_statCounters != null) {
                return;
            }
            var dict = new Dictionary<string, IStatCounter>();
            if (gs == null || gs.settings == null) {
                _statCounters = dict;
                return;
            }
            var prefix = gs.settings.Find("GamePrefix");
            if (string.IsNullOrEmpty(prefix)) {
                _statCounters = dict;
                return;
            }
            var data = gs.data as CardGameData;
            if (data == null) {
                _statCounters = dict;
                return;
            }
            Assembly assem = Assembly.GetExecutingAssembly();
            Type[] types = assem.GetTypes();
            string targetNamespace = "Services." + prefix + ".Stats.";
            foreach (var type in types) {
                if (type.FullName.IndexOf(targetNamespace) >= 0) {
                    var iface = type.GetInterface("IStatCounter");
                    if (iface != null) {
                        var counter = Activator.CreateInstance(type) as IStatCounter;
                        if (counter != null) {
                            var stat = counter.GetStatName();
                            if (!string.IsNullOrEmpty(stat)) {
                                if (dict.ContainsKey(stat)) {
                                    dict.Remove(stat);
                                }
                                dict[stat] = counter;
                            }
                        }
                    }
                }
            }
            _statCounters = dict;
        }

        /// <summary>
        /// Sums the points of every card; a game with no cards gives 0.
        /// </summary>
        public virtual int GetPoints(GameState gs, SportsCardGame game) {
            if (game == null || game.Cards == null) {
                return 0;
            }
            int pts = 0;
            foreach (var card in game.Cards) {
                pts += card.Points;
            }
            return pts;
        }

        /// <summary>
        /// Counts the cards whose result equals the given string exactly.
        /// </summary>
        public virtual int GetResultCount(GameState gs, SportsCardGame game, string result) {
            if (gs == null || game == null || game.Cards == null || string.IsNullOrEmpty(result)) {
                return 0;
            }
            int times = 0;
            foreach (var card in game.Cards) {
                if (card.Result == result) {
                    times++;
                }
            }
            return times;
        }

        /// <summary>
        /// Counts how many cards just before the last share its result without a break. For
        /// example, results A, B, B, B give a run of 3 and return 2; an unscored last card gives 0.
        /// </summary>
        public virtual int GetSamePreviousResultCountFromEnd(GameState gs, SportsCardGame game) {
            if (game == null || game.Cards == null) {
                return 0;
            }
            if (game.Cards.Count < 1) {
                return 0;
            }
            var lastResult = game.Cards[game.Cards.Count-1].Result;
            if (string.IsNullOrEmpty(lastResult)) {
                return 0;
            }
            int times = 0;
            for (var i = game.Cards.Count - 1; i >= 0; i--) {
                var card = game.Cards[i];
                if (card.Result != lastResult) {
                    break;
                }
                times++;
            }
            return Math.Max(0, times-1);
        }
        
        /// <summary>
        /// Builds a score entry without attaching it to the card, with total equal to base times
        /// count; for example, 10 and 3 give 30. A null card, or a base or count below 1, gives
        /// null.
        /// </summary>
        public virtual CardScore AddCardScore(Card card, int basePoints, int count, int scoreTypeId, string reason) {
            if (card == null || basePoints < 1 || count < 1) {
                return null;
            }
            return new CardScore() { 
                BasePoints = basePoints, 
                Count = count, 
                TotalPoints = basePoints * count, 
                CardScoreTypeId = scoreTypeId,
                Reason = reason };
        }
    }
}
