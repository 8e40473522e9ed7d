/*
 * Scores a baseball-style card game. Each answered card gets a result (Out, BaseHit, Double,
 * Triple or HomeRun). UpdateScoreAfterCard reads the game status stored on the previous card, then
 * moves outs, innings, runners and tallies forward. It adds time, repeat, grand-slam and run
 * scores and writes the new status as a space-separated string onto the newest card, where the
 * running point total is also kept. ReadStatusData and WriteStatusData share that twelve-field
 * format, and the stat getters and counters read the newest status back out of it.
 * UpdateGameOnSave later trims the list to the newest cards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Domain;
using Domain.CardGame;
using Domain.Slugger;
using Services.CardGame;

namespace Services.Slugger
{
	public class SluggerCardGameService : CardGameService, ICardGameService
	{
		/// <summary>
		/// Maximum number of cards kept by UpdateGameOnSave, which removes the oldest first.
		/// </summary>
		private const int NumCardsToKeep = 6;
		
		public SluggerCardGameService()
		{
		}
		
		
		#region Abstract Methods

		public override string GetFailureResult()
		{
			return "Out";
		}
		
		
		#endregion // Abstract Methods

		
		#region Overridable Methods

		
		

		/// <summary>
		/// The art base comes from a settings key made of the Env and NetworkName setting values
		/// followed by ArtBase. Size "l" and "m" (any case) both use the m/ folder, any other
		/// non-empty size uses s/, and an empty size uses no folder. An empty id gives an empty
		/// string.
		/// </summary>
		private string CreateCardImageURL(GameState gs, string id, string imageSize)
		{
			if (string.IsNullOrEmpty(id))
			{
				return "";
			}

			string folder = "";
			
			if (!string.IsNullOrEmpty(imageSize))
			{
				if (imageSize.ToLower() == "l")
				{
					folder = "m/";
				}
				else if (imageSize.ToLower() == "m")
				{
					folder = "m/";
				}
				else
				{
					folder = "s/";
				}
			}
	
			return gs.settings.Find(gs.settings.Find("Env") + gs.settings.Find("NetworkName") + "ArtBase") + "/i/" + folder + id + ".png";
		}
		
		/// <summary>
		/// Returns a fixed button image when any argument is null. Type 3 uses the unmasked image
		/// and passes "s/", which is neither l nor m and so picks the s/ folder. Type 2 uses the
		/// holster image, and any other type uses the masked image.
		/// </summary>
		public override string GetCardURL(GameState gs, SportsCardGame game, Card card, string imageSize = "", int cardImageType = 1)
		{
			string url = "http://www.games.example/images/buttons/AboutButton.png";
			if (gs == null || game == null || card == null)
			{
				return url;
			}
		
			if (cardImageType == 3)
			{
				return CreateCardImageURL(gs, card.ImageUnmasked, "s/");
			}

			if (cardImageType == 2)
			{
				return CreateCardImageURL(gs, card.ImageHolster, imageSize);
			}
			
			return CreateCardImageURL(gs, card.ImageMasked, imageSize);
		}

		/// <summary>
		/// Three "0" entries, one per base, mean nobody is on first, second or third.
		/// </summary>
		public string[] CreateRunnerArray()
		{
			string[] runners = new string[3];
			for (int j = 0; j < 3; j++)
			{
				runners[j] = "0";
			}
			return runners;
		}
		
		
		/// <summary>
		/// Scores only the newest card and needs at least one card and CardGameData in gs.data. It
		/// returns early when that card already has points, so a second call for the same card adds
		/// nothing.
		/// </summary>
		public override void UpdateScoreAfterCard(GameState gs, SportsCardGame game)
		{
			if (gs == null || game == null || game.Cards == null || game.Cards.Count < 1)
			{
				return;
			}

			CardGameData cgd = gs.data as CardGameData;
			if (cgd == null)
			{
				return;
			}

			#region Trim Card List if Needed
			// Removes every card but the last that has no saved status, so afterwards the
			// second-to-last card carries the status to continue from. The loop walks a copy
			// because removing from game.Cards while indexing it would skip entries.
			if (game.Cards != null)
			{
				List<Card> clist = new List<Card>(game.Cards);
				for (int j = 0; j < clist.Count - 1; j++)
				{
					Card oldCard = clist[j];
					if (string.IsNullOrEmpty(oldCard.StatusAfterCard))
					{
						game.Cards.Remove(oldCard);
					}
				}
			}
			#endregion // Trim Card List if Needed


			Card lastCard = game.Cards[game.Cards.Count - 1];
			if (lastCard == null)
			{
				return;
			}
			
			if (lastCard.Points > 0)
			{
				return;
			}


			int scoreType = this.GetScoreTypeFromResult(lastCard.Result);

			
			#region Read Last Status
			// With only one card, play starts from a fresh status: inning 1, no outs, empty bases.
			SluggerGameStatus gameStatus = new SluggerGameStatus();
			if (game.Cards.Count > 1)
			{
				//get 2nd to last card and get data
				Card prevLastCard = game.Cards[game.Cards.Count - 2];
				gameStatus = ReadStatusData(gs, game, prevLastCard);
			}
			#endregion // Read Last Status


			#region Update gameStatus
			if (gameStatus == null)
			{
				gameStatus = new SluggerGameStatus();
			}
			
			CardScoreType cst = cgd.GetCardScoreType(scoreType);
			
			int addBaseCount = 0;
			bool addBase = true;
			// Every card counts as an at-bat. Hit results also raise Hits and set how many bases
			// the batter moves.
			gameStatus.AtBats += 1;
			if (lastCard.Result == "BaseHit")
			{
				gameStatus.BaseHits++;
				gameStatus.Hits++;
				addBaseCount = 1;
			}
			else if (lastCard.Result == "Double")
			{
				gameStatus.Doubles++;
				gameStatus.Hits++;
				addBaseCount = 2;
			}
			else if (lastCard.Result == "Triple")
			{
				gameStatus.Triples++;
				gameStatus.Hits++;
				addBaseCount = 3;
			}
			else if (lastCard.Result == "HomeRun")
			{
				gameStatus.HomeRuns++;
				gameStatus.Hits++;
				addBaseCount = 4;
			}

			if (addBaseCount < 1 || addBaseCount > 4)
			{
				addBase = false;
			}


			// Any non-hit counts as an out, and so does a hit whose score type is not configured.
			// The inning limit comes from the "Game" + GameTypeId + "GameInnings" setting. A
			// missing or non-numeric value parses to 0, so the first third out ends the game.
			if (!addBase || cst == null || scoreType == 0)
			{
				string key = "Game" + game.GameTypeId;
				string inningStr = gs.data.GetSetting(key + "GameInnings");
				int inningNum = 0;
				int.TryParse(inningStr, out inningNum);
				
				gameStatus.Outs++;
				// A third out clears the bases and starts the next inning. Passing the last inning
				// undoes the increment, keeps three outs in the saved status, finishes the game
				// and skips all scoring below. Example: with 9 innings, the third out in inning 9
				// makes Inning 10 > 9, so it is saved as inning 9 with 3 outs.
				if (gameStatus.Outs >= 3)
				{
					gameStatus.Inning++;
					gameStatus.Runners = CreateRunnerArray();
					gameStatus.Outs = 0;
					
					if (gameStatus.Inning > inningNum)
					{
						gameStatus.Inning--;
						gameStatus.Outs = 3;
						WriteStatusData(lastCard, gameStatus);
						FinishGame(gs, game);
						return;
					}
				}

				WriteStatusData(lastCard, gameStatus);
			}

			//base hits update in Runners after calc
			#endregion // Update gameStatus

			
			int points = 0;
			// Base points for the hit type, or 0 for an out. This value is passed to the time and
			// repeat scores below.
			if (cst != null)
			{
				points = cst.Points;
			}



			int totalPoints = 0;
			
			#region CardScore TimeLeft
			// CardScore for the time remaining
			CardScore cs = null;
			int timeLeft = lastCard.TimeLeft;
			cs = AddCardScore(lastCard, points, timeLeft, scoreType, "Time");
			if (cs != null)
			{
				totalPoints += cs.TotalPoints;
			}
			#endregion
			

			#region CardScore Repeat
			//  CardScore for the Repeat Bonus
			int same = GetSamePreviousResultCountFromEnd(gs, game);
			cs = AddCardScore(lastCard, points, same, scoreType, "Repeat");
			if (cs != null)
			{
				totalPoints += cs.TotalPoints;
			}
			#endregion

			#region GrandSlam
			//  CardScore for the Grand Slam
			if (IsGrandSlamAtPosition(gs, game,  game.Cards.Count - 1))
			{
				// A grand slam is a home run with all three bases filled in the previous card's
				// status, and it adds one score of type 5.
				CardScoreType cstGSlam = cgd.GetCardScoreType(5);
				if (cstGSlam != null)
				{
					cs = AddCardScore(lastCard, cstGSlam.Points, 1, 5, "GrandSlam");
					if (cs != null)
					{
						totalPoints += cs.TotalPoints;
					}
				}
			}
			#endregion // GrandSlam

			#region Crazy Shifted Base Calc

			// Shifts the runners by the bases this hit earns; slots 3 and above of the result hold
			// players who reached home. Example: with runners ("0", A, B) and a Double, the batter
			// lands in slot 1, A in slot 3 and B in slot 4. That scores two runs and leaves the
			// bases as ("0", batter, "0").
			string[] shifted = GetShiftedRunners(gameStatus.Runners, addBaseCount, lastCard.Id);

			int numRunners = 0;
			if (shifted != null)
			{
				for (int j = 3; j < shifted.Length; j++)
				{
					if (!string.IsNullOrEmpty(shifted[j]) && shifted[j] != "0")
					{
						numRunners++;
					}
				}
			}

			// Each player who scored adds one run to the status and counts toward the type 6
			// score.
			if (numRunners > 0)
			{

				//  CardScore for the Run
				CardScoreType cstRun = cgd.GetCardScoreType(6);
				if (cstRun != null)
				{
					cs = AddCardScore(lastCard, cstRun.Points, numRunners, 6, "Run");
					if (cs != null)
					{
						totalPoints += cs.TotalPoints;
					}
				}
				
				gameStatus.Runs += numRunners;
			}
			
			#endregion // Crazy Shifted Base Calc

			
			#region Final Score Compilation
			// add up total of cards in this run
			foreach (Card card in game.Cards)
			{
				// Points on earlier cards are folded in and zeroed, so after scoring the game's
				// whole point total sits on the newest card.
				totalPoints += card.Points;
				card.Points = 0;
			}

			lastCard.Points = totalPoints;

			// Update run in case lastCard is last card in run
			string[] runners = CreateRunnerArray();
			// Only the first three slots, the bases, are kept; players who scored are dropped.
			for (int j = 0; j < 3 && j < shifted.Length; j++)
			{
				runners[j] = shifted[j];
			}
			gameStatus.Runners = runners;

			#endregion // Final Score Compilation


			// final write data
			WriteStatusData(lastCard, gameStatus);
		}


		/// <summary>
		/// Returns ten slots, with "0" meaning empty. Invalid input (not exactly three bases, or a
		/// shift outside 0 to 4) gives all-empty slots. The batter goes to slot shift-1 and a
		/// runner on base j to slot j+shift, so slot 6 is the furthest reachable. With shift 0
		/// nobody moves and the batter is not placed.
		/// </summary>
		public string[] GetShiftedRunners(string[] startRunners, int baseShift, string lastCardId)
		{
			string[] newRunners = new string[10];
			for (int j = 0; j < newRunners.Length; j++)
			{
				newRunners[j] = "0";
			}
			
			if (startRunners == null || startRunners.Length != 3 || baseShift < 0 || baseShift > 4)
			{
				return newRunners;
			}
			
			if (baseShift > 0)
			{
				newRunners[baseShift - 1] = lastCardId;
			}
			
			int newIndex = baseShift;
			for (int j = 0; j < 3; j++)
			{
				if (!string.IsNullOrEmpty(startRunners[j]) && startRunners[j] != "0")
				{
					if (newIndex < j)
					{
						newIndex = j;
					}
					newIndex = j + baseShift;
					
					newRunners[newIndex++] = startRunners[j];
				}
			}
			
			return newRunners;
		}
		
		
		/// <summary>
		/// Parses the space-separated status in this order: outs, inning, runs, three runner ids,
		/// at-bats, hits, base hits, doubles, triples, home runs. With a null card it uses the
		/// newest card that has a status. With no status anywhere it returns inning 1, zero counts
		/// and empty bases. Missing fields keep those defaults, and empty runner fields read as
		/// "0".
		/// </summary>
		public SluggerGameStatus ReadStatusData(GameState gs, SportsCardGame game, Card card)
		{
			SluggerGameStatus status = new SluggerGameStatus();

			#region Find Card
			if (card == null)
			{
				// scan cards backwards to find first with data
				if (game != null && game.Cards != null && game.Cards.Count > 0)
				{
					for (int j = game.Cards.Count - 1; j >= 0; j--)
					{
						Card tempCard = game.Cards[j];
						if (!string.IsNullOrEmpty(tempCard.StatusAfterCard))
						{
							card = tempCard;
							break;
						}
					}
				}
			}
			#endregion // Find Card


			if (card == null || string.IsNullOrEmpty(card.StatusAfterCard))
			{
				return status;
			}
			
			
			string destCardStatus = card.StatusAfterCard;
			
			string[] arr;
			char[] delimiters = { ' ' };
			arr = destCardStatus.Split(delimiters);
			
			int count = arr.Length;
			if (count > 0)
			{
				// int.TryParse writes 0 when a field is not a number, which also overrides the
				// default inning of 1.
				int.TryParse(arr[0], out status.Outs);
			}
			if (count > 1)
			{
				int.TryParse(arr[1], out status.Inning);
			}
			if (count > 2)
			{
				int.TryParse(arr[2], out status.Runs);
			}

			// index starts at 3, no idx incrementing at end, runs only 3 times
			for (int j = 3; j < 6; j++)
			{
				string val = "0";

				if (arr.Length > j && !string.IsNullOrEmpty(arr[j]))
				{
					val = arr[j];
				}

				status.Runners[j - 3] = val;
			}
			
			
			//continue index incrementing
			int idx = 6;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.AtBats);
			}
			idx++;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.Hits);
			}
			idx++;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.BaseHits);
			}
			idx++;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.Doubles);
			}
			idx++;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.Triples);
			}
			idx++;
			if (arr.Length > idx)
			{
				int.TryParse(arr[idx], out status.HomeRuns);
			}

			return status;
		}
		
		
		/// <summary>
		/// Writes the fields in the order ReadStatusData reads them, with empty runners written as
		/// "0". Runner entries are card ids and must not contain spaces, since reading splits on
		/// spaces. Example: one out in inning 2 with one run, card C7 on first, and 5 at-bats with
		/// 2 single hits gives "1 2 1 C7 0 0 5 2 2 0 0 0".
		/// </summary>
		public void WriteStatusData(Card card, SluggerGameStatus status)
		{
			if (card == null || status == null)
			{
				return;
			}
			
			#region Build Status String

			string destCardStatus = status.Outs + " " + status.Inning + " " + status.Runs;
			
			if (status.Runners != null)
			{
				for (int j = 0; j < 3 && j < status.Runners.Length; j++)
				{
					string line = "0";
					
					if (!string.IsNullOrEmpty(status.Runners[j]))
					{
						line = status.Runners[j];
					}
					destCardStatus += " " + line;
				}
			}
			destCardStatus = destCardStatus + " " + status.AtBats + " " + status.Hits + " " + status.BaseHits + " " + status.Doubles + " " + status.Triples + " " + status.HomeRuns;

			#endregion // Build Status String
			
			
			card.StatusAfterCard = destCardStatus;
		}
		
		
		/// <summary>
		/// The name must be right for any hit. Then 1 to 4 correct answers give BaseHit, Double,
		/// Triple or HomeRun, while 0 or more than 4 give Out.
		/// </summary>
		public override string GetResultFromCorrectAnswers(bool gotNameCorrect, int totalCorrect, bool[] isCorrectAnswer)
		{
			if (gotNameCorrect == false)
			{
				return GetFailureResult();
			}

			if (totalCorrect == 1)
			{
				return "BaseHit";
			}
			else if (totalCorrect == 2)
			{
				return "Double";
			}
			else if (totalCorrect == 3)
			{
				return "Triple";
			}
			else if (totalCorrect == 4)
			{
				return "HomeRun";
			}
			return GetFailureResult();
		}
		

		/// <summary>
		/// Returns codes 1 to 4 for the hits and 0 for anything else, which UpdateScoreAfterCard
		/// treats as an out. That method uses codes 5 and 6 for grand slams and runs.
		/// </summary>
		public override int GetScoreTypeFromResult(string result)
		{
			if (result == "BaseHit")
			{
				return 1;
			}
			if (result == "Double")
			{
				return 2;
			}
			if (result == "Triple")
			{
				return 3;
			}
			if (result == "HomeRun")
			{
				return 4;
			}
			return 0;		// 0 by default
		}


		public override CompletedCardGame CreateCompletedCardGame()
		{
			return new SluggerCompletedCardGame();
		}

		public override void SetCompletedCardGameData(GameState gs, SportsCardGame game, CompletedCardGame ccg)
		{
			if (gs == null || game == null || ccg == null)
			{
				return;
			}

			base.SetCompletedCardGameData(gs, game, ccg);

			SluggerCompletedCardGame sccg = ccg as SluggerCompletedCardGame;
			if (sccg == null)
			{
				return;
			}

			// These names match the GetStatName values of the Slugger stat counters.
			sccg.BaseHits = this.GetCount(gs, game, "BaseHit");
			sccg.Batters = this.GetCount(gs, game, "AtBats");
			sccg.Doubles = this.GetCount(gs, game, "Double");
			sccg.GrandSlams = this.GetCount(gs, game, "GrandSlams");
			sccg.Hits = this.GetCount(gs, game, "Hits");
			sccg.HomeRuns = this.GetCount(gs, game, "HomeRun");
			sccg.Points = this.GetCount(gs, game, "Points");
			sccg.Runs = this.GetCount(gs, game, "Runs");
			sccg.Triples = this.GetCount(gs, game, "Triple");
		}
		
		
		
		
		/// <summary>
		/// A card without a status gives 0. Because the card is not null, ReadStatusData does not
		/// fall back to other cards.
		/// </summary>
		public int GetRuns(GameState gs, SportsCardGame game, Card card)
		{
			if (card == null)
			{
				return 0;
			}
			
			// Read from card.StatusAfterCard
			SluggerGameStatus status = ReadStatusData(gs, game, card);
			if (status != null)
			{
				return status.Runs;
			}
			
			return 0;
		}
		
		/// <summary>
		/// Likewise, a card without a status gives three empty bases.
		/// </summary>
		public string[] GetRunners(GameState gs, SportsCardGame game, Card card)
		{
			string[] runners = CreateRunnerArray();
			if (card == null)
			{
				return runners;
			}
			
			// Read from card.StatusAfterCard
			SluggerGameStatus status = ReadStatusData(gs, game, card);
			if (status != null)
			{
				return status.Runners;
			}

			return runners;
		}
		
		/// <summary>
		/// Needs a previous card, so position 0 is never a grand slam. A previous card without a
		/// status reads as empty bases.
		/// </summary>
		public bool IsGrandSlamAtPosition(GameState gs, SportsCardGame game, int pos)
		{
			if (gs == null || game == null || game.Cards == null)
			{
				return false;
			}

			if (pos < 1 || pos >= game.Cards.Count)
			{
				return false;
			}
			
			Card lastCard = game.Cards[pos];
			
			if (lastCard.Result != "HomeRun")
			{
				return false;
			}
			
			Card prevCard = game.Cards[pos - 1];
			string[] runners = GetRunners(gs, game, prevCard);
			if (runners == null || runners.Length != 3)
			{
				return false;
			}
			
			bool hasEmptyBase = false;
			for (int j = 0; j < runners.Length; j++)
			{
				if (string.IsNullOrEmpty(runners[j]) || runners[j] == "0")
				{
					hasEmptyBase = true;
					break;
				}
			}
			
			if (hasEmptyBase)
			{
				return false;
			}
			
			// Valid grand slam!
			return true;
		}
		
		/// <summary>
		/// Hits over at-bats from the newest status; for example, 3 hits in 8 at-bats give 0.375.
		/// Returns 0 with no at-bats.
		/// </summary>
		public double GetBattingAverage(GameState gs, SportsCardGame game)
		{
			if (gs == null || game == null)
			{
				return 0.0;
			}
			
			int hits = this.GetCount(gs, game, "Hits");
			int atBats = this.GetCount(gs, game, "AtBats");
			if (atBats < 1)
			{
				return 0.0;
			}
			
			return ((double)hits / atBats);
		}
		
	
		/// <summary>
		/// Total bases from SluggingTotalCalculator over at-bats; for example, 10 bases in 8
		/// at-bats give 1.25.
		/// </summary>
		public double GetSluggingPercent(GameState gs, SportsCardGame game)
		{
			if (gs == null || game == null)
			{
				return 0.0;
			}
			
			int atBats = this.GetCount(gs, game, "AtBats");
			if (atBats < 1)
			{
				return 0.0;
			}
			
			Leaderboards.SluggingTotalCalculator calc = new Leaderboards.SluggingTotalCalculator();
			int totalBases = calc.GetSluggingTotal(gs, game, this);

			return ((double)totalBases / atBats);
		}
		
		
		/// <summary>
		/// Hit counts come from the newest stored status; any other result is counted by the base
		/// class.
		/// </summary>
		public override int GetResultCount(GameState gs, SportsCardGame game, string result)
		{
			SluggerGameStatus gameStatus = ReadStatusData(gs, game, null);
			if (gameStatus == null)
			{
				return 0;
			}
			
			if (result == "BaseHit")
			{
				return gameStatus.BaseHits;
			}

			if (result == "Double")
			{
				return gameStatus.Doubles;
			}

			if (result == "Triple")
			{
				return gameStatus.Triples;
			}
			
			if (result == "HomeRun")
			{
				return gameStatus.HomeRuns;
			}
			
			return base.GetResultCount(gs, game, result);
		}


		/// <summary>
		/// Keeps the six newest cards and moves the points of the kept cards onto the newest card
		/// that has a result. Points on removed cards are not carried over. If no kept card has a
		/// result, the points stay where they are.
		/// </summary>
		public override void UpdateGameOnSave(GameState gs, SportsCardGame game)
		{
			if (gs == null || game == null || game.Cards == null)
			{
				return;
			}


			while (game.Cards.Count > NumCardsToKeep)
			{
				game.Cards.RemoveAt(0);
			}


			int newPoints = 0;
			foreach (Card card in game.Cards)
			{
				newPoints += card.Points;
			}

			Card lastCardWithData = null;
			for (int j = game.Cards.Count - 1; j >= 0; j--)
			{
				if (!string.IsNullOrEmpty(game.Cards[j].Result))
				{
					lastCardWithData = game.Cards[j];
					break;
				}
			}

			if (lastCardWithData != null)
			{
				foreach (Card card in game.Cards)
				{
					card.Points = 0;
				}
				
				lastCardWithData.Points = newPoints;
			}
		}
		
		#endregion // Overridable Methods
	}
}
