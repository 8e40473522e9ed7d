/*
 * Each test builds a fresh RulesGameState, so no game, cache or repository data carries from one
 * test to the next. Most tests go through the factory's registered services rather than
 * constructing them, which also checks what setup wired in. Scoring tests call Play in sequence,
 * and each later assertion depends on the runners and score left by the earlier cards.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Domain;
using Domain.CardGame;
using Domain.Slugger;
using Services;
using Services.Slugger;
using Xunit;

namespace CardSlugger.Tests
{
    public class SetupTests
    {
        [Fact]
        public void SluggerOverridesAndSettingsAreInPlace()
        {
            RulesGameState gs = new RulesGameState(true);

            // The factory hands back the Slugger subclasses in place of the shared services.
            Assert.IsType<SluggerCardGameService>(gs.fact.GetInstance<ICardGameService>());
            Assert.IsType<SluggerCardGameDataService>(gs.fact.GetInstance<IGameDataService>());
            Assert.IsType<SluggerCardGameUserService>(gs.fact.GetInstance<ICardGameUserService>());
            Assert.Equal("Slugger", gs.settings.Find("GamePrefix"));
            Assert.Equal("http://localhost:81", gs.settings.Find("DevWELRATIXSiteUrl"));
            Assert.Equal("sluggerdev", gs.settings.Find("DevWELRATIXAppNamespace"));
            Assert.Equal("slugger", gs.settings.Find("LiveWELRATIXAppNamespace"));
            // An unknown key yields an empty string, not null.
            Assert.Equal(string.Empty, gs.settings.Find("NoSuchSetting"));
        }
    }

    public class CardImageTests
    {
        [Fact]
        public void CardImagesComeFromTheEnvsArtBase()
        {
            // Each row pairs an environment name with the image base its URLs should start with.
            // Test and Live expect the same base.
            foreach (string[] env in new[] { new[] { "Dev", "http://localhost:81" }, new[] { "Test", "https://images.example" }, new[] { "Live", "https://images.example" } })
            {
                RulesGameState gs = new RulesGameState(false, 3, env[0]);
                Card card = new Card { ImageMasked = "7m", ImageHolster = "7h", ImageUnmasked = "7u" };

                // Size "m" uses ImageMasked. Size "s" with 2 uses ImageHolster, and with 3 uses
                // ImageUnmasked. Every URL takes the form base/i/size/name.png.
                Assert.Equal(env[1] + "/i/m/7m.png", gs.Cards.GetCardURL(gs, gs.game, card, "m"));
                Assert.Equal(env[1] + "/i/s/7h.png", gs.Cards.GetCardURL(gs, gs.game, card, "s", 2));
                Assert.Equal(env[1] + "/i/s/7u.png", gs.Cards.GetCardURL(gs, gs.game, card, "s", 3));
            }
        }
    }

    public class ScoringTests
    {
        [Fact]
        public void WrongPlayerNameIsAnOutWhateverElseIsRight()
        {
            RulesGameState gs = new RulesGameState(true);
            Card card = gs.Play(4);
            Assert.Equal("HomeRun", card.Result);

            // Here the correct answer is index 0. Answering 3 to the Player question and 0 to the
            // rest gets only the name wrong, and the turn is still an Out.
            Card wrong = new Card { Id = "w" };
            for (int q = 0; q < 4; q++) wrong.Questions.Add(new CardQuestionSet { Category = q == 0 ? "Player" : "Team", CorrectAnswerId = 0, Answers = new List<string> { "a" } });
            gs.game.Cards.Add(wrong);
            Assert.Equal("Out", gs.Cards.GetResultFromAnswers(gs, gs.game, 5, new[] { 3, 0, 0, 0 }));
        }

        [Fact]
        public void OneToFourRightAnswersGiveBaseHitToHomeRun()
        {
            // Results are indexed by right minus one, so one right answer gives BaseHit and four
            // give HomeRun.
            string[] results = { "BaseHit", "Double", "Triple", "HomeRun" };
            for (int right = 1; right <= 4; right++)
            {
                RulesGameState gs = new RulesGameState(true);
                Assert.Equal(results[right - 1], gs.Play(right).Result);
            }
        }

        [Fact]
        public void TimePointsRepeatBonusAndRunsHome()
        {
            RulesGameState gs = new RulesGameState(true);
            gs.Play(1, 10);
            // A base hit with 10 seconds left scores 50 × 10 = 500.
            Assert.Equal(50 * 10, gs.game.GetScore());
            gs.Play(1, 10);
            Assert.Equal(500 + 500 + 50, gs.game.GetScore());   // second base hit in a row: 50 x 1 bonus
            Assert.Equal(0, gs.Cards.GetCount(gs, gs.game, "Runs"));

            gs.Play(4, 10);                                     // home run with runners on first and second
            // The sum 1050 + 10000 + 15000 = 26050 is the earlier score, plus 1000 × 10 time
            // points, plus three runs at 5000 each, counting the batter.
            Assert.Equal(1050 + 1000 * 10 + 3 * 5000, gs.game.GetScore());
            Assert.Equal(3, gs.Cards.GetCount(gs, gs.game, "Runs"));
            Assert.Equal(0, gs.Cards.GetCount(gs, gs.game, "GrandSlams"));
        }

        [Fact]
        public void HomeRunWithBasesLoadedIsAGrandSlam()
        {
            RulesGameState gs = new RulesGameState(true);
            // Three base hits fill all three bases before the home run.
            for (int i = 0; i < 3; i++) gs.Play(1, 10);
            int before = gs.game.GetScore();
            gs.Play(4, 10);

            // A grand slam adds 10000 on top of the 10000 time points, plus four runs at 5000
            // each.
            Assert.Equal(before + 10000 + 10000 + 4 * 5000, gs.game.GetScore());
            Assert.Equal(4, gs.Cards.GetCount(gs, gs.game, "Runs"));
            Assert.Equal(1, gs.Cards.GetCount(gs, gs.game, "GrandSlams"));
        }

        [Fact]
        public void ThreeOutsEndAnInning()
        {
            RulesGameState gs = new RulesGameState(true, 3);
            // One hit puts a runner on, then three outs end the inning. The test checks that the
            // inning number advances and that the outs and runners reset.
            gs.Play(1);
            for (int i = 0; i < 3; i++) gs.Play(0);

            SluggerGameStatus status = ((SluggerCardGameService)gs.Cards).ReadStatusData(gs, gs.game, null);
            Assert.Equal(2, status.Inning);
            Assert.Equal(0, status.Outs);
            Assert.All(status.Runners, r => Assert.Equal("0", r));
            Assert.False(gs.game.GameIsOver);
        }

        [Fact]
        public void LastInningsThirdOutFinishesTheGameAndUpdatesLeaderboards()
        {
            // With one inning, the third out ends the game.
            RulesGameState gs = new RulesGameState(true, 1);
            // The game is kept in a local because completing the game sets gs.game to null, as the
            // assertion below shows.
            SportsCardGame game = gs.game;
            gs.Play(1, 10);
            for (int i = 0; i < 3; i++) gs.Play(0);

            Assert.True(game.GameIsOver);
            Assert.Null(gs.game);
            Result res = Assert.Single(gs.rs.Results);
            Assert.Equal(CommandList.AddCompletedCardGame, res.Name);
            SluggerCompletedCardGame ccg = Assert.IsType<SluggerCompletedCardGame>(res.Data);
            Assert.Equal(500, ccg.Points);
            Assert.Equal(1, ccg.Hits);
            // Batters counts all four cards, the single hit and the three outs, while Points is
            // only the 500 from the hit.
            Assert.Equal(4, ccg.Batters);

            IList<UserLeaderboard> boards = gs.repoFact.Find<UserLeaderboard>().LoadAll("u1");
            // Every leaderboard in the seed data gets a row for u1.
            Assert.Equal(21, boards.Count);
            // Board 119 belongs to type 19, which is not per game type, and it records this game's
            // 500 points as one game played.
            UserLeaderboard points = boards.Single(b => b.LeaderboardId == 119);
            Assert.Equal(500, points.Score);
            Assert.Equal(1, points.GamesPlayed);
            Assert.Single(gs.repoFact.Find<CompletedCardGame>().LoadAll());
        }
    }

    public class UserCheckTests
    {
        [Fact]
        public void EmailNameAndPasswordMessages()
        {
            RulesGameState gs = new RulesGameState(false);
            ICardGameUserService users = gs.fact.GetInstance<ICardGameUserService>();

            Assert.Equal("Email cannot be blank", users.EmailError(gs, ""));
            Assert.Equal("This doesn't look like a valid email.", users.EmailError(gs, "bob@nowhere"));
            Assert.Equal("", users.EmailError(gs, "bob@example.com"));
            Assert.Equal("Nickname cannot be blank", users.ScreenNameError(gs, ""));
            Assert.Equal("Nickname must be at least 3 letters", users.ScreenNameError(gs, "Bo"));
            Assert.Equal("", users.ScreenNameError(gs, "Bob"));
            Assert.Equal("Password cannot be blank", users.PasswordError(gs, ""));
            Assert.Equal("Password must be at least 6 characters long", users.PasswordError(gs, "abc"));
            Assert.Equal("", users.PasswordError(gs, "abcdef"));
        }
    }

    public class ResultHandlerTests
    {
        [Fact]
        public void GetNextCardWithNoCardClearsTheGame()
        {
            RulesGameState gs = new RulesGameState(false);
            ResultHandlerService handlers = gs.fact.GetInstance<ResultHandlerService>();

            // A successful GetNextCard carrying no card returns true, clears the game and
            // dispatches ShowDownloadError.
            Assert.True(handlers.HandleResult(gs, new Result { Name = CommandList.GetNextCard, Ok = true }));
            Assert.Null(gs.game);
            Assert.Contains("ShowDownloadError", gs.Dispatched);
        }

        [Fact]
        public void ErrorResultReachesOnErrorHandler()
        {
            RulesGameState gs = new RulesGameState(false);
            ResultHandlerService handlers = gs.fact.GetInstance<ResultHandlerService>();

            // A Result built from a message goes to the error handler, which dispatches ShowError
            // with that message. A failed LoadGame result with no message is reported as not
            // handled.
            Assert.True(handlers.HandleResult(gs, new Result("Server is down")));
            Assert.Contains(gs.Dispatched, d => d.StartsWith("ShowError:Server is down"));
            Assert.False(handlers.HandleResult(gs, new Result { Name = CommandList.LoadGame, Ok = false }));
        }
    }

    public class LeaderboardServiceTests
    {
        [Fact]
        public void ClientHasNoGlobalLeaderboardUntilTheLeadersAreLoaded()
        {
            RulesGameState gs = new RulesGameState(false);
            ICardGameLeaderboardService boards = gs.fact.GetInstance<ICardGameLeaderboardService>();

            // On the client, board 119 is null until the leaders are supplied with
            // SetGlobalLeaderboards.
            Assert.Null(boards.GetGlobalLeaderboard(gs, 119));
            boards.SetGlobalLeaderboards(gs, new List<UserLeaderboard> { new UserLeaderboard { LeaderboardId = 119, Score = 500 } });
            Assert.Equal(500, boards.GetGlobalLeaderboard(gs, 119).Score);
        }

        [Fact]
        public void AnotherUsersLeaderboardsAreTheirsNotTheCachedOnes()
        {
            RulesGameState gs = new RulesGameState(false);
            ICardGameLeaderboardService boards = gs.fact.GetInstance<ICardGameLeaderboardService>();
            // The board is saved for u2 directly in the repository, so nothing is cached for it.
            gs.repoFact.Find<UserLeaderboard>().Save(new UserLeaderboard { Id = "u2x119y0", UserId = "u2", LeaderboardId = 119, Score = 700 });

            // u1 has no stored boards and gets an empty list. u2 gets exactly its stored row.
            Assert.Empty(boards.GetUserLeaderboard(gs, "u1"));
            Assert.Equal(700, Assert.Single(boards.GetUserLeaderboard(gs, "u2")).Score);
        }

        [Fact]
        public void BeatingTheLeaderPlaysTheOverallBestSound()
        {
            RulesGameState gs = new RulesGameState(false);
            HeardSounds sounds = new HeardSounds();
            // The recorder is injected before the leaderboard service is fetched, so the service
            // plays its sounds through it.
            gs.fact.Inject<IAudioService>(sounds);
            ICardGameLeaderboardService boards = gs.fact.GetInstance<ICardGameLeaderboardService>();
            // The leader's score is 100. One base hit at 10 seconds gives 500, which beats it, and
            // the only sound expected is NewOverallBest.
            boards.SetGlobalLeaderboards(gs, new List<UserLeaderboard> { new UserLeaderboard { LeaderboardId = 119, Score = 100 } });
            gs.Play(1, 10);
            gs.game.GameIsOver = true;

            boards.UpdateLeaderboardsAfterGame(gs, gs.game);
            Assert.Equal(new[] { "NewOverallBest" }, sounds.Played);
        }

        private class HeardSounds : IAudioService
        {
            public List<string> Played = new List<string>();
            /// <summary>
            /// Records only the sound name and ignores times and volume.
            /// </summary>
            public bool PlaySound(GameState gs, string name, int times = 1, float volume = 1f) { Played.Add(name); return true; }
            public void PreloadAudio(GameState gs) { }
            public object GetAudioObject(GameState gs, string name) { return null; }
            public void StopAllAudio(GameState gs) { }
        }
    }

    public class GameDataServiceTests
    {
        [Fact]
        public void GameDataIsReloadedAfterTheRefreshMinutes()
        {
            RulesGameState gs = new RulesGameState(true);
            GameDataService<CardGameData> service = (GameDataService<CardGameData>)gs.fact.GetInstance<IGameDataService>();
            // The first call loads the data, and a repeat call within RefreshMinutes returns the
            // same object.
            GameData first = service.GetGameData(gs.fact, gs.repoFact, gs.settings);

            Assert.Same(first, service.GetGameData(gs.fact, gs.repoFact, gs.settings));
            // Moving the last refresh time back one minute past RefreshMinutes makes the next call
            // reload and return a new object.
            service.LastRefreshTime = System.DateTime.UtcNow.AddMinutes(-service.RefreshMinutes - 1);
            Assert.NotSame(first, service.GetGameData(gs.fact, gs.repoFact, gs.settings));
        }
    }

    public class ClientCommandServiceTests
    {
        [Fact]
        public void WithoutUserOnlyLoginCommandsAreQueuedAfterTheFirst()
        {
            RulesGameState gs = new RulesGameState(false);
            // A null user stands for a client that is not logged in.
            gs.user = null;
            ClientCommandService comms = gs.fact.GetInstance<ClientCommandService>();

            comms.GetData(gs, new Command { Name = CommandList.LoadGameData });
            // The first command goes to pending even without a user.
            Assert.Equal(CommandList.LoadGameData, Assert.Single(comms.pending).Name);

            comms.GetData(gs, new Command { Name = CommandList.LoadGame });
            // While there is no user, LoadGame is not queued.
            Assert.Empty(comms.queue);

            comms.GetData(gs, new Command { Name = CommandList.Login });
            comms.GetData(gs, new Command { Name = CommandList.SignUp });
            comms.GetData(gs, new Command { Name = CommandList.ForgotPassword });
            // Login, SignUp and ForgotPassword are queued in the order they were sent.
            Assert.Equal(new[] { CommandList.Login, CommandList.SignUp, CommandList.ForgotPassword }, comms.queue.Select(c => c.Name));
        }
    }
}
