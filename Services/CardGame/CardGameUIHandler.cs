/*
 * Drives the screen state for playing one card of a sports card game. A card arrives, its art
 * downloads, and its question sets are shown one at a time under a countdown. Each answer gets a
 * short results display, and when no questions remain the score is computed and, on a client, sent
 * to the server. State lives in public properties that the virtual hooks such as ShowClientUI and
 * StartDownloadCardArt read to draw the screen. The expected order is OnDownloadCard,
 * StartShowCard, OnDownloadCardArt and ShowNextQuestionSet, then SelectAnswer and EndShowResults
 * repeating until CardIsComplete. Bad input is routed to ClearOnError, which, when it can, drops
 * the game and resets this state.
 */
using System;
using Common;
using System.Collections;
using System.Collections.Generic;
using Domain;
using Domain.CardGame;

namespace Services.CardGame {
	public class CardGameUIHandler {
		private int times = 0;
		/// <summary>
		/// Nesting count for ClearOnError; a call made while one is already running returns at
		/// once, so a hook that fails again cannot recurse.
		/// </summary>
		private int depth = 0;
		private double pitchTime;
		private string downloadCardId;

		public CardGameUIHandler() {
		}


		// thing on screen
		public IList<int> CurrentAnswers { get; set; }

		// when on screen
		public double AnswerSecondsLeft { get; set; }
		public DateTime AnswerStartTime { get; set; }
		public bool ShowingAnswerCountdown { get; set; }
		public bool GettingCardData { get; set; }
		public DateTime GetCardDataStartTime { get; set; }

		// result screen to show
		public CardQuestionSet CurrentQuestionSet { get; set; }
		public int CurrentAnswer { get; set; }

		// when got card art from server
		public bool EverShownCard { get; set; }
		public object CurrentImage { get; set; }
		public Card CurrentCard { get; set; }
		public bool AfterPitch { get; set; }

		// when showing results to type of answer
		public bool ShowingResultsCountdown { get; set; }
		public DateTime ResultsStartTime { get; set; }
		public double ResultsSecondsLeft { get; set; }

		// when card finally done
		public bool CardIsComplete { get; set; }

		// for reporting in the timer
		public DateTime StartDownloadCard { get; set; }
		public DateTime EndDownloadCard { get; set; }
		public double DownloadCardTime { get; set; }
		public DateTime StartGetPitch { get; set; }
		public DateTime EndGetPitch { get; set; }
		/// <summary>
		/// Receives seconds truncated to one decimal from OnDownloadCard; there is no getter.
		/// </summary>
		public double PitchTime { set { this.pitchTime = value; } }
		public string DownloadCardId { set { this.downloadCardId = value; } }

		// for debugging on timeout
		public string TimeoutCardId { get; set; }

		public string MaskedCardUrl { get; set; }

		public string HolsterCardUrl { get; set; }

		// orchestration

		virtual public System.Collections.IEnumerator OnPitch(GameState gs) {
			AfterPitch = true;
			yield return false;
		}

		/// <summary>
		/// Entry point when a card arrives. The card must be newly added to gs.game, so a duplicate
		/// id, or a card that already has a result, resets everything instead of being shown.
		/// </summary>
		public void OnDownloadCard(GameState gs, Card card) {
			if (gs == null) {
				ClearOnError(gs);
				return;
			}
			if (AddCardToGame(gs, gs.game, card) == false) {
				gs.Dispatch ("Log", "Failed to add card");

				ClearOnError (gs);
				return;
			}
			EndGetPitch = DateTime.UtcNow;
			// Truncates to tenths: 2.37 seconds becomes 23 and then 2.3.
			PitchTime = ((int) (((EndGetPitch - StartGetPitch).TotalSeconds) * 10)) / 10.0;
			StartShowCard(gs, gs.game, card);
		}

		virtual public System.Collections.IEnumerator FadeOutCard(GameState gs, bool delayFadeout=true) {
			yield return false;
		}

		/// <summary>
		/// Returns true only when the card was appended. It refuses while the game is over or when
		/// the card already carries a result, and a card whose Id is already in the list is logged
		/// and left out.
		/// </summary>
		public bool AddCardToGame(GameState gs, SportsCardGame game, Card card) {
			if (game == null || card == null || game.GameIsOver || string.IsNullOrEmpty(card.Result) == false) {
				if (game == null || card == null) {
					gs.Dispatch("Log", "Nulls: " + game + " -- " + card);
				} else {
					gs.Dispatch("Log", "AddBadData: " + game.GameIsOver + " -- " + card.Result);
				}
				ClearOnError(gs);
				return false;
			}
			if (game.Cards == null) {
				game.Cards = new List<Domain.CardGame.Card>();
			}
			bool found = false;
			foreach (Card c in game.Cards) {
				if (c.Id == card.Id) {
					gs.Dispatch("Log", "Already added card: " + card.Id);
					found = true;
					break;
				}
			}
			if (!found) {
				game.Cards.Add(card);
			}
			return !found;
		}

		/// <summary>
		/// Only the last card in the list is considered; it is returned while it has no result,
		/// otherwise null means nothing is pending.
		/// </summary>
		public Card GetNextCardToShow(GameState gs) {
			if (gs == null || gs.game == null) {
				return null;
			}
			if (gs.game.Cards == null || gs.game.Cards.Count < 1) {
				return null;
			}
			Card lastCard = gs.game.Cards[gs.game.Cards.Count - 1];
			if (lastCard == null || string.IsNullOrEmpty(lastCard.Result) == false) { // it's done already, no more
				return null;
			}
			return lastCard;
		}

		public bool StartShowCard(GameState gs, SportsCardGame game, Card card) {
			// Refuses while an answer or results countdown is running, so a new card cannot
			// replace one in the middle of a question.
			if (gs == null || gs.fact == null || game == null || card == null || ShowingAnswerCountdown || ShowingResultsCountdown) {
				ClearOnError(gs);
				return false;
			}
			if (card.Questions == null || card.Questions.Count < 1) {
				ClearOnError(gs);
				return false; // this is an edge case, the game should have been done long ago
			}
			if (game.GameIsOver) {
				ShowClientUI(gs);
				return false;
			}
			// ResetData nulls CurrentCard, so the card must be assigned after it and before the
			// art download hook runs.
			ResetData(gs, game, card);
			CurrentCard = card;
			StartDownloadCardArt(gs, game, card);
			ShowClientUI(gs);
			return true;
		}

		/// <summary>
		/// Per-card reset. The answer time budget is set once here and then shared by all question
		/// sets of the card.
		/// </summary>
		public void ResetData(GameState gs, SportsCardGame game, Card card) {
			AnswerSecondsLeft = GetAnswerSeconds(gs, game);
			CurrentQuestionSet = null;
			ShowingAnswerCountdown = false;
			ShowingResultsCountdown = false;
			CurrentCard = null;
			CurrentImage = null;
			CurrentAnswers = new List<int>();
			CurrentAnswer = -1;
			CardIsComplete = false;
			GettingCardData = false;
		}

		// this is called when the image is done downloading...
		public void OnDownloadCardArt(GameState gs, string url, object cardArt) {
			if (CurrentCard == null || gs == null || gs.game == null || cardArt == null) {
				ClearOnError(gs);
				return;
			}
			// The art arriving marks the real start of the card. The start time is recorded
			// locally through the game service, the same SetCardStartTime command is sent, and
			// then the first question set is shown.
			AfterPitch = false;
			CurrentImage = cardArt;
			ICardGameService gameService = gs.fact.GetInstance<ICardGameService>();
			gameService.SetCardStartTime(gs, gs.game, CurrentCard, CurrentCard.Id);
			ClientCommandService comm = gs.fact.GetInstance<ClientCommandService>();
			Command cmd = new Command();
			cmd.Name = CommandList.SetCardStartTime;
			cmd.SetVar("gameid", gs.game.Id);
			cmd.SetVar("cardid", CurrentCard.Id.ToString());
			comm.GetData(gs, cmd);
			ShowNextQuestionSet(gs, gs.game, CurrentCard);
		}

		virtual public void StartDownloadCardArt(GameState gs, SportsCardGame game, Card card) {
		}

        virtual public void ResetScreenData(GameState gs) {
        }

		// Gets called (from loop) ON server on timeout, or ON client on actual answer, etc.
		virtual public bool ShowNextQuestionSet(GameState gs, SportsCardGame game, Card card) {
			// Requires the art to be loaded. The next set is chosen by how many answers exist:
			// with two answers recorded, Questions[2] is shown. If every set is already answered,
			// the state is cleared.
			if (gs == null || game == null || card == null || CurrentImage == null) {
				ClearOnError(gs);
				return false;
			}
			if (CurrentAnswers == null) {
				CurrentAnswers = new List<int>();
			}
			if (card.Questions == null || card.Questions.Count <= CurrentAnswers.Count) {
				ClearOnError(gs);
				return false;
			}
			CardQuestionSet qSet = card.Questions[CurrentAnswers.Count];
			if (qSet == null) {
				ClearOnError(gs);
				return false;
			}

			// set up for it
			CurrentQuestionSet = qSet;
			CurrentAnswer = -1;
			// Only the start time restarts per question; AnswerSecondsLeft keeps whatever earlier
			// questions left over.
			AnswerStartTime = DateTime.UtcNow;
			ShowingAnswerCountdown = true;
			ShowingResultsCountdown = false;
			ShowClientUI(gs);
			return true;
		}

		virtual public void ShowClientUI(GameState gs) {
		}

		// false if game over on the client
		public bool HaveQuestionsToShow(GameState gs) {
			// Answering stops when the shared time budget is used up, when the card has a result,
			// or when all sets are answered.
			if (GetAnswerSecondsLeft(gs) <= 0.0) {
				return false;
			}
			// client should have same questions as server, server might know when to stop by backup timeout
			if (CurrentCard == null || string.IsNullOrEmpty(CurrentCard.Result) == false) {
				return false;
			}
			if (CurrentAnswers == null) { // shouldn't happen, but just in case
				return false;
			}
			if (CurrentCard.Questions == null || CurrentCard.Questions.Count <= CurrentAnswers.Count) {
				return false; // done with card
			}
			// if get the name right on the mascot, we should stop, even though server doesn't know that
			for (int i = 0; i < CurrentCard.Questions.Count && i < CurrentAnswers.Count; i++) {
				CardQuestionSet qSet = CurrentCard.Questions[i];
				if (!string.IsNullOrEmpty(qSet.Category)) {
					if (qSet.Category.ToLower() == "name" || qSet.Category.ToLower() == "player") {
						if (qSet.CorrectAnswerId != CurrentAnswers[i]) {
							return false;
						}
					}
				}
			}
			return true;
		}

		virtual public bool CanLeaveGame(GameState gs) {
			if (this.GettingCardData) {
				// If card data has been pending for more than 8 seconds, the flag is dropped and
				// the screen redrawn, so a lost reply does not block leaving. Leaving needs no
				// load pending, no answer countdown, and no card or a complete one.
				if (this.GetCardDataStartTime < DateTime.UtcNow.AddSeconds(-8)) {
					this.GettingCardData = false;
					this.GetCardDataStartTime = DateTime.UtcNow;
					ShowClientUI(gs);
				}
			}
			return !GettingCardData && !ShowingAnswerCountdown && (CurrentCard == null || CardIsComplete);
		}

		// How much time to give answer to client
		public double GetAnswerSeconds(GameState gs, SportsCardGame game) {
			int answerSecondsDefault = 20;
			if (gs == null || gs.data == null || game == null) {
				return answerSecondsDefault;
			}
			CardGameData data = gs.data as CardGameData;
			if (data == null) {
				return answerSecondsDefault;
			}
			int gameScore = game.GetScore();
			CardGameType gameType = data.GetGameType(game.GameTypeId);
			if (gameType == null) {
				return answerSecondsDefault;
			}
			// Settings are read per game type as Game<Id>TimeReductionScore, Game<Id>MinSeconds
			// and Game<Id>MaxSeconds. A missing or unparsable reduction interval, or one below
			// 1000, keeps the 20 second default.
			string prefix = "Game" + gameType.Id;
			string interv = gs.data.GetSetting(prefix + "TimeReductionScore");
			int interval = 0;
			int.TryParse(interv, out interval);
			if (interval < 1000) {
				return answerSecondsDefault;
			}
			// One second comes off MaxSeconds for each full interval of score, floored at
			// MinSeconds and at 3. With interval 1000, score 4500, max 20 and min 5, reductions is
			// 4 and the result is 16; a score of 20000 gives 0, raised to 5.
			int reductions = gameScore / interval;
			string ms = gs.data.GetSetting(prefix + "MinSeconds");
			int minSeconds = 0;
			int.TryParse(ms, out minSeconds);
			if (minSeconds < 3) {
				minSeconds = 3;
			}
			string mx = gs.data.GetSetting(prefix + "MaxSeconds");
			int maxSeconds = 0;
			int.TryParse(mx, out maxSeconds);
			if (maxSeconds < 3) {
				maxSeconds = 3;
			}
			int secs = maxSeconds - reductions;
			if (secs < minSeconds) {
				secs = minSeconds;
			}
			if (secs < 3) {
				secs = 3;
			}
			if (interval == 0) {
				return maxSeconds;
			}
			return secs;
		}

		public double GetResultSeconds(GameState gs) {
			int resultSecondsDefault = 3;
			if (gs == null || gs.data == null) {
				return resultSecondsDefault;
			}
			CardGameData data = gs.data as CardGameData;
			if (data == null) {
				return resultSecondsDefault;
			}
			// Falls back to 3 seconds only when no CardGameData is available; otherwise the data's
			// value is returned as is.
			return data.ResultSeconds;
		}

		/// <summary>
		/// Records one answer for the question on screen. Answers after the countdown ended or
		/// while results are showing are ignored, which also drops repeated taps.
		/// </summary>
		public void SelectAnswer(GameState gs, int answer) {
			if (gs == null) {
				ClearOnError(gs);
				return;
			}
			if (CurrentAnswers == null) {
				CurrentAnswers = new List<int>();
            }
			if (this.ShowingAnswerCountdown == false) {
				return; // user just answered too late on screen
			}
			if (this.ShowingResultsCountdown || this.CurrentQuestionSet == null) {
				return; // user is bashing it multiple times
			}
			CurrentAnswers.Add(answer);
			DateTime now = DateTime.UtcNow;
			TimeSpan dt = now - AnswerStartTime;
			double seconds = dt.TotalSeconds;
			// Elapsed time is charged against the card-wide budget: with 20 seconds left, an
			// answer after 6.5 seconds leaves 13.5 for the next set.
			AnswerSecondsLeft = AnswerSecondsLeft - seconds;
			ShowingAnswerCountdown = false;
			if (CurrentCard == null || CurrentCard.Questions == null || CurrentCard.Questions.Count < CurrentAnswers.Count) {
				ClearOnError(gs);
				return;
			}
			// The answer just added sits at Count - 1, which is also the index of the set it
			// answers.
			CardQuestionSet qset = CurrentCard.Questions[CurrentAnswers.Count - 1];
			StartShowResults(gs, qset, answer);
		}

		public void StartShowResults(GameState gs, CardQuestionSet qset, int answer) {
			CurrentQuestionSet = qset;
			ShowingResultsCountdown = true;
			ShowingAnswerCountdown = false;
			this.ResultsStartTime = DateTime.UtcNow;
			this.ResultsSecondsLeft = GetResultSeconds(gs);
			this.CurrentAnswer = answer;
			// Scoring happens as soon as the last answer is in, while the results countdown is
			// still showing; otherwise the screen just shows the results.
			if (HaveQuestionsToShow(gs)) {
				ShowClientUI(gs);
				return;
			}
			this.CalcScoreAndSendToServer(gs);
			ShowClientUI(gs);
		}

		// hook for client class
		public virtual void CalcScoreAndSendToServer(GameState gs) {
			if (gs == null || gs.fact == null) {
				return;
			}
			SportsCardGame game = gs.game;
			if (game == null) {
				return;
			}
			ICardGameService gameService = gs.fact.GetInstance<ICardGameService>();
			int sec = 0;
			// Whole seconds left, rounded up by adding one to the truncated value: 4.2 becomes 5,
			// while no time left gives 0.
			if (AnswerSecondsLeft > 0) {
				sec = ((int)AnswerSecondsLeft) + 1;
			}
			if (CurrentAnswers == null) {
				CurrentAnswers = new List<int>();
			}
			CardGameData data = gs.data as CardGameData;
			if (data != null) {
				// Unanswered sets are padded with -1 so the answer array has QuestionsPerCard
				// entries; two answers with three per card give [a, b, -1].
				while (CurrentAnswers.Count < data.QuestionsPerCard) {
					CurrentAnswers.Add( -1 );
                }
			}
			int[] answers = new int[CurrentAnswers.Count];
			for (int i = 0; i < CurrentAnswers.Count; i++) {
				answers[i] = CurrentAnswers[i];
			}
			string result = gameService.GetResultFromAnswers(gs, gs.game, sec, answers);
			// If the result cannot be stored on the last card, the state is cleared and the score
			// is neither updated nor sent.
			if (!gameService.AddResultToLastCard(gs, gs.game, sec, result)) {
				ClearOnError(gs);
				return;
			}
			gameService.UpdateScoreAfterCard(gs, game);
			if (!gs.IsServer) { // only client needs to send
				ClientCommandService comm = gs.fact.GetInstance<ClientCommandService>();
				Command cmd = new Command();
				// Answers go out as answer0, answer1 and so on in question order, along with the
				// rounded seconds.
				cmd.Name = CommandList.AnswerCard;
				cmd.SetVar("gameid", game.Id);
				cmd.SetVar("secondsleft", sec.ToString());
				for (int i = 0; i < answers.Length; i++) {
					cmd.SetVar("answer" + i, answers[i].ToString());
				}
				comm.GetData(gs, cmd);
			}
		}

		public void ClearOnError(GameState gs) {
			depth++;
			if (depth >= 2) { // don't want to loop too much
				depth--;
				return;
			}
			if (gs != null && gs.fact != null) {
                // The game is dropped before the reset, so ResetData gets a null game and uses the
                // default answer time.
                gs.game = null;
                this.ResetData(gs, gs.game, null);
				ShowClientUI(gs);
			}
			depth--;
		}

		/// <summary>
		/// Runs when the results display ends. It moves to the next set if answering can go on;
		/// otherwise it marks the card complete and hands off to the score and correct-answer
		/// hooks.
		/// </summary>
		public void EndShowResults(GameState gs) {
			ShowingResultsCountdown = false;
			CurrentQuestionSet = null;
			this.CurrentAnswer = -1;
			Card card = this.CurrentCard;
			if (gs == null || gs.fact == null) {
				ClearOnError(gs);
				return;
			}
			if (card == null) { // no card, just return
				return;
			}
			SportsCardGame game = gs.game;
			if (game == null) {
				ClearOnError(gs);
				return;
			}
			if (HaveQuestionsToShow(gs)) {
				ShowingAnswerCountdown = true;
				ShowNextQuestionSet(gs, gs.game, CurrentCard);
				return;
			}

			this.CardIsComplete = true;
			ClientShowScore(gs, game);
			ShowClientUI(gs);
			ShowCorrectAnswers(gs, game, card);
		}
		virtual public void ShowCorrectAnswers(GameState gs, SportsCardGame game, Card card) {
		}

		virtual public void ClientShowScore(GameState gs, SportsCardGame game) {
		}

		public double GetAnswerSecondsLeft(GameState gs) {
			if (!ShowingAnswerCountdown) {
				// Outside a countdown the stored budget is reported, never below zero; during one,
				// the live elapsed time is subtracted too.
				return Math.Max(0.0, AnswerSecondsLeft);
			}
			TimeSpan diff = DateTime.UtcNow - AnswerStartTime;
			double totalMilliseconds = diff.TotalMilliseconds;
			double secondsElapsed = totalMilliseconds / 1000.0;
			double secondsLeft = AnswerSecondsLeft - secondsElapsed;
			if (secondsLeft < 0) {
				secondsLeft = 0;
			}
			return secondsLeft;
		}

		public double GetResultsSecondsLeft(GameState gs) {
			// Results time counts down only while results are showing and is clamped at zero.
			if (!ShowingResultsCountdown) {
				return 0.0;
			}
			TimeSpan diff = DateTime.UtcNow - ResultsStartTime;
			double totalMilliseconds = diff.TotalMilliseconds;
			double secondsElapsed = totalMilliseconds / 1000.0;
			double secondsLeft = ResultsSecondsLeft - secondsElapsed;
			if (secondsLeft < 0) {
				secondsLeft = 0;
			}
			return secondsLeft;
		}
	}
}
