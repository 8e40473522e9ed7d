/*
 * Plays cards and whole games against a local server and checks the scoreboard, the answer
 * buttons, the score, the end of a game and the continuing of an unfinished one. Each test signs
 * up, and then uses Game.StartGame, PlayCard and FinishGame, which click through the screens and
 * read the shows. Some checks read the live client state through BaseBehaviour.gs next to the
 * printed text.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Services;
using UnityEngine;
using Xunit;

namespace CardSlugger.Tests
{
    [Collection("Engine")]
    public class PlayTests
    {
        [Fact]
        public void EachGameTypeStartsAGameReadyToPitch()
        {
            using (Game game = new Game())
            {
                // Closes the screen after sign-up. StartGame opens the main menu itself for each
                // type.
                game.Play(Game.SignUp() + "click CloseButton\nwait 0.3\n");
                for (int type = 1; type <= 4; type++)
                {
                    // The array's order sets the expected GameTypeId, from 1 to 4.
                    string shown = game.StartGame(new[] { "VintageHoF", "VintageAll", "ModernHoF", "ModernAll" }[type - 1]);

                    Assert.Contains("button PitchButton", shown);
                    Assert.Contains("InningText: 1\n  OutsText: 0", shown);
                    Assert.Contains("RunsText: 0", shown);
                    Assert.Contains("PointsText: 0", shown);
                    Assert.Equal(type, BaseBehaviour.gs.game.GameTypeId);
                }
            }
        }

        [Fact]
        public void PitchShowsTheCardAndItsQuestionsAndARightCardScores()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.StartGame("VintageAll");
                // Answers all four questions right, so the card is a home run.
                string[] shows = game.PlayCard(4);

                // The card image is downloaded from the local server and is 100 by 140.
                Assert.Contains("image CardImage: 100x140", shows[0]);
                Assert.Contains("CategoryText: Player?", shows[0]);
                Assert.Equal(4, Regex.Matches(shows[0], @"button AnswerButton\d").Count);
                // Exactly one of the four answers carries the correct marker.
                Assert.Single(Regex.Matches(shows[0], @"button AnswerButton\d: \(C\) "));
                Assert.Contains("CategoryText: Year?", shows[1]);
                string end = shows.Last();
                Assert.Contains("button PitchButton", end);
                for (int i = 0; i < 4; i++) Assert.Contains("AnswerResults" + i + ": ", end);
                Assert.Contains("RunsText: 1", end);                               // a home run with the bases empty
                Assert.Contains("OutsText: 0", end);
                int points = BaseBehaviour.gs.game.GetScore();
                Assert.True(points >= 1000 * 15 + 5000, "points " + points);        // 1,000 a second left, 5,000 the run
                // "#,0" groups thousands, so 20000 prints as 20,000.
                Assert.Contains("PointsText: " + points.ToString("#,0"), end);
                Assert.Contains(shows, shown => shown.Contains("image ResultsImage: HomeRunText"));

                UnityCardGameUIHandler handler = (UnityCardGameUIHandler)BaseBehaviour.gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
                // A download for a card other than the shown one arrives. The handler must leave
                // the current state alone.
                handler.OnDownload(BaseBehaviour.gs, ClientCommandService.BaseURI + "/i/m/earlier.png", new Texture2D(100, 140));   // an earlier card's image comes late
                Assert.Contains("button PitchButton", game.Run("wait 0.3\nshow\n")[1]);       // still ready to pitch

                Material material = UnityCardGameUIHandler.GetCardImage().material;
                game.Run("click PitchButton\nwait 1.5\n");
                // A destroyed Unity object compares equal to null, so this checks that the old
                // material was destroyed.
                Assert.True(material == null, "the last card's material is let go when the next card's image comes");
            }
        }

        [Fact]
        public void WrongPlayerNameIsAnOut()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.StartGame("VintageAll");
                // The first answer is wrong, and PlayCard stops after it.
                string[] shows = game.PlayCard(0);

                Assert.Contains("OutsText: 1", shows.Last());
                Assert.Contains("PointsText: 0", shows.Last());
            }
        }

        [Fact]
        public void ClockReachingZeroAnswersAsWrong()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.StartGame("VintageAll");
                // Waits 22 seconds, past the 20 on the starting clock, without answering.
                string shown = game.Run("wait 1\nclick PitchButton\nwait 22\nshow\n")[1];

                Assert.Contains("OutsText: 1", shown);
                Assert.Contains("button PitchButton", shown);
            }
        }

        [Fact]
        public void ThirdOutOfTheLastInningEndsTheGame()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                string shown = game.FinishGame();

                Assert.Contains("button PlayAgainButton", shown);
                Assert.Contains("button ChallengeFriendButton", shown);
                Assert.DoesNotContain("button PitchButton", shown);
                Assert.Single(BaseBehaviour.gs.completedGames);
                // A home run scores at least 15,000 + 5,000 = 20,000.
                Assert.True(BaseBehaviour.gs.completedGames[0].Points >= 20000);

                // Logging in again reloads the leaderboards from the server, which must hold the
                // finished game.
                game.Run(Game.LogOut + Game.LogIn());
                Assert.Contains(BaseBehaviour.gs.leaderboards, board => board.GamesPlayed == 1 && board.Score >= 20000);
            }
        }

        [Fact]
        public void PlayAgainStartsAGameOfTheSameType()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.FinishGame();
                string shown = game.Run("click PlayAgainButton\nwait 1\nshow\n")[1];

                Assert.Contains("button PitchButton", shown);
                Assert.Contains("InningText: 1\n  OutsText: 0", shown);
                Assert.DoesNotContain("PlayAgainButton", shown);
                // Play again keeps the finished game's type, VintageHoF, which has id 1.
                Assert.Equal(1, BaseBehaviour.gs.game.GameTypeId);
                Assert.False(BaseBehaviour.gs.game.GameIsOver);
            }
        }

        [Fact]
        public void ChallengeAFriendShowsTheGameAndSendsTheChallenge()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.FinishGame();
                // Shows the screen, sends with the field empty to get the error, then types a name
                // and sends.
                string[] shows = game.Run("click ChallengeFriendButton\nwait 0.5\nshow\nclick ChallengeButton\nshow\ntype EmailInput Robin\nclick ChallengeButton\nwait 0.5\nshow\n");

                Assert.Contains("[ChallengeFriend]", shows[1]);
                // One home run in four at-bats gives 4 bases / 4 = 1.000 slugging, and 0.250
                // average.
                foreach (string stat in new[] { "RunzTxt: 1", "HitsTxt: 1", "HomerunsTxt: 1", "BattingAverageTxt: 0.250", "SluggingPercentTxt: 1.000" })
                {
                    Assert.Contains(stat, shows[1]);
                }
                Assert.Matches(@"PointsTxt: \d\d,\d\d\d", shows[1]);
                Assert.Contains("ErrorText: Please enter Email or Screen Name", shows[2]);
                Assert.Contains("[Message]", shows[3]);
                Assert.Contains("MessageText: Challenge Sent", shows[3]);
            }
        }

        [Fact]
        public void GameLeftInTheMiddleContinuesAfterLogIn()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.StartGame("VintageHoF");
                game.PlayCard(0);
                // Leaves a game with one out, logs out and in, and continues it: the out is kept.
                string[] shows = game.Run(Game.LogOut + Game.LogIn() + "show\nclick ContinueButton\nwait 0.5\nshow\n");

                Assert.Contains("[ContinueGame]", shows[1]);
                Assert.Contains("button PitchButton", shows[2]);
                Assert.Contains("OutsText: 1", shows[2]);

                // After the next log-in, choosing a new game instead starts from zero outs, with
                // type 2 for VintageAll.
                shows = game.Run("wait 2\n" + Game.LogOut + Game.LogIn() + "click NewGameButton\nwait 0.3\nclick VintageAllButton\nwait 1\nshow\n");
                Assert.Contains("OutsText: 0", shows[1]);
                Assert.Equal(2, BaseBehaviour.gs.game.GameTypeId);
            }
        }
    }
}
