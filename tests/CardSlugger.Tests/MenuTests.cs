/*
 * Walks the menus, help, completed games, leaderboards, sound and connection errors through
 * scripted sessions and checks what each show printed. Most tests sign up first, so they start
 * logged in. Link buttons show a leave prompt. Confirming it prints the opened URL, and closing it
 * comes back. Finished games come from Game.FinishGame, which plays one inning: a home run, then
 * three outs. That fixes the runs, home runs and average that the lists must show.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace CardSlugger.Tests
{
    [Collection("Engine")]
    public class MenuTests
    {
        [Fact]
        public void MainMenuOpensItsScreensAndClosesBackToTheCardScreen()
        {
            using (Game game = new Game())
            {
                // Closes the screen after sign-up to reach the card screen, opens the main menu,
                // opens and closes each of its three screens, and then closes the menu too.
                string[] shows = game.Play(Game.SignUp() + "click CloseButton\nwait 0.3\nclick MainMenuButton\nwait 0.3\nshow\n"
                    + "click NewGameButton\nwait 0.3\nshow\nclick CloseButton\nwait 0.3\n"
                    + "click CompletedGamesButton\nwait 0.3\nshow\nclick CloseButton\nwait 0.3\n"
                    + "click LeaderboardCategoriesButton\nwait 0.3\nshow\nclick CloseButton\nwait 0.3\nshow\nclick CloseButton\nwait 0.3\nshow\n");

                Assert.StartsWith("[MainMenu]", shows[1]);
                Assert.StartsWith("[NewGame]", shows[2]);
                Assert.StartsWith("[CompletedGames]", shows[3]);
                Assert.StartsWith("[LeaderboardCategories]", shows[4]);
                Assert.StartsWith("[MainMenu]", shows[5]);
                Assert.StartsWith("[Scoreboard]", shows[6]);   // no screen left: the card screen
            }
        }

        [Fact]
        public void SecondaryMenuAndSocialButtonsLeaveForTheirPages()
        {
            using (Game game = new Game())
            {
                // For a link button: show the leave prompt, confirm it, which prints the opened
                // URL, and then close back to the menu.
                string leave = "wait 0.3\nshow\nclick LeaveButton\nclick CloseButton\nwait 0.3\n";
                string[] shows = game.Play(Game.SignUp() + "click CloseButton\nwait 0.3\nclick SecondaryMenuButton\nwait 0.3\n"
                    + "click StatsButton\n" + leave + "click PrizesButton\n" + leave + "click ForumsButton\n" + leave
                    + "click NewsButton\nwait 0.3\nshow\nclick NewsButton\n" + leave
                    + "click CloseButton\nwait 0.3\nclick CloseButton\nwait 0.3\nclick FacebookButton\n" + leave
                    + "click GoogleButton\n" + leave + "click TwitterButton\n" + leave);

                // pages[i] is checked against shows[i + 1]. The null skips shows[4], which is the
                // news screen itself and not a leave prompt. Its link comes at shows[5].
                string[] pages = { "stats", "prizes", "categories.cfm?catid=47", null, "news", "www.facebook.com", "www.google.com", "www.twitter.com" };
                for (int i = 0; i < pages.Length; i++)
                {
                    if (pages[i] == null) continue;
                    // Both the prompt's text and the opened URL must end at the page.
                    Assert.Matches(@"LeaveText: http://\S*" + Regex.Escape(pages[i]), shows[i + 1]);
                    Assert.Matches(@"OpenURL: http://\S*" + Regex.Escape(pages[i]), shows[i + 1]);
                }
                Assert.StartsWith("[News]", shows[4]);
                Assert.Contains("TextField: Welcome to", shows[4]);
                // News opens on its first page, so it has no previous button.
                Assert.DoesNotContain("PrevButton", shows[4]);
            }
        }

        [Fact]
        public void HelpShowsSupportAndPagesThroughHowToPlay()
        {
            using (Game game = new Game())
            {
                string leave = "wait 0.3\nshow\nclick LeaveButton\nclick CloseButton\nwait 0.3\n";
                // Forty next clicks go past the last page whatever the page count, so the final
                // show must be the last page.
                string[] shows = game.Play(Game.SignUp() + "click CloseButton\nwait 0.3\nclick HelpButton\nwait 0.3\nshow\n"
                    + "click SupportButton\n" + leave + "click TOSButton\n" + leave + "click HowToPlayButton\nwait 0.3\nshow\n"
                    + "click NextButton\nshow\nclick PrevButton\nshow\n"
                    + string.Concat(System.Linq.Enumerable.Repeat("click NextButton\n", 40)) + "show\n");

                Assert.Contains("SupportText: SluggerSupport@gamesite.example", shows[1]);
                Assert.Contains("LeaveText: http://www.gamesite.example/games/support", shows[2]);
                Assert.Contains("OpenURL: http://www.gamesite.example/games/support\n", shows[2]);
                // The newline in the expected text makes it match the whole URL, not a prefix.
                Assert.Contains("LeaveText: http://www.gamesite.example/games/\n", shows[3]);
                Assert.Contains("OpenURL: http://www.gamesite.example/games/\n", shows[3]);
                Assert.Contains("TextField: This is a baseball", shows[4]);
                // The first how-to-play page has no previous button, and the last has no next
                // button.
                Assert.DoesNotContain("PrevButton", shows[4]);
                Assert.Contains("button NextButton", shows[4]);
                Assert.Contains("TextField: You compete", shows[5]);
                Assert.Contains("button PrevButton", shows[5]);
                Assert.Contains("TextField: This is a baseball", shows[6]);
                Assert.Contains("TextField: You also can / challenge", shows[7]);
                Assert.DoesNotContain("NextButton", shows[7]);
            }
        }

        [Fact]
        public void CompletedGamesListsTheFinishedGamesNewestFirst()
        {
            using (Game game = new Game())
            {
                // Captures the list before any game is finished.
                string none = game.Play(Game.SignUp() + "click CompletedGamesButton\nwait 0.3\nshow\nclick CloseButton\nwait 0.3\n")[1];
                game.FinishGame("VintageHoF");
                // The modern game is finished last, so it must be listed first as row 0.
                game.FinishGame("ModernHoF");
                string shown = game.Run("click MainMenuButton\nwait 0.3\nclick CompletedGamesButton\nwait 0.3\nshow\n")[1];

                Assert.DoesNotContain("Name0", none);
                // The date is month/day/year with no leading zeros, taken from the local clock.
                Assert.Contains("Name0: Modern HOFers & Stars Game\n  Date0: " + DateTime.Now.Month + "/" + DateTime.Now.Day + "/" + DateTime.Now.Year, shown);
                Assert.Contains("Name1: Vintage HOFers & Stars Game", shown);
                // Points print with a thousands separator, as in 20,000.
                Assert.Matches(@"Points0:  Points: \d\d,\d\d\d", shown);
                Assert.Contains("Runs0: Runs: 1", shown);
                Assert.Contains("HomeRuns0: Home Runs: 1", shown);
                // One hit in four at-bats: 1 / 4 = 0.250.
                Assert.Contains("BattingAvg0: Batting Avg.: 0.250", shown);
                Assert.DoesNotContain("Name2", shown);
                UnityEngine.GameObject list = UnityEngine.GameObject.Find("UIRootCompletedGames");
                Assert.Equal(list.FindChild("Name0").transform.localPosition.x, list.FindChild("Name1").transform.localPosition.x);   // each row's name starts where the first does
            }
        }

        [Fact]
        public void LeaderBoardsShowMyScoresAndTheLeaders()
        {
            using (Game game = new Game())
            {
                game.Play(Game.SignUp());
                game.FinishGame();
                string[] shows = game.Run("click MainMenuButton\nwait 0.3\nclick LeaderboardCategoriesButton\nwait 0.3\nclick VintageHoFButton\nwait 1\nshow\n"
                    + "click CloseButton\nwait 0.3\nclick OverallButton\nwait 1\nshow\n");

                // The user is the only player, so the leader row shows the user with the same
                // value as "Me".
                Assert.Contains("Name0: Most Runs in a Game\n  Mine0: Me: 1\n  Leader0: Casey: 1", shows[1]);
                Assert.Contains("Name3: Most Hits in a Game", shows[1]);
                // The category board has more rows than one page holds.
                Assert.Contains("button NextButton", shows[1]);
                // The back-reference \1 makes the leader's points equal to the user's.
                Assert.Matches(@"Name0: Most Points in a Game\n  Mine0: Me: (\d\d,\d\d\d)\n  Leader0: Casey: \1", shows[2]);
                Assert.DoesNotContain("Name3", shows[2]);
            }
        }

        [Fact]
        public void SoundButtonTurnsSoundOffAndOnAndItIsKept()
        {
            using (Game game = new Game())
            {
                // The second Play restarts the player on the same prefs, so the sound setting must
                // be kept from the first.
                string[] off = game.Play(Game.SignUp() + "click SoundButton\nshow\n");
                string[] on = game.Play("wait 0.5\nshow\nclick SoundButton\nshow\n");

                Assert.Contains("button SoundButton [SoundOff]", off[1]);
                Assert.Contains("button SoundButton [SoundOff]", on[1]);
                Assert.Contains("button SoundButton [SoundOn]", on[2]);
            }
        }

        [Fact]
        public void ConnectionErrorShowsTheMessageAndOkClosesIt()
        {
            // With no server, the base address points at port 1 on loopback, where the connection
            // is refused.
            using (Game game = new Game(false))
            {
                // The failed log-in shows the message screen. Closing it returns to login.
                string[] shows = game.Play("wait 0.5\n" + Game.LogIn() + "show\nclick CloseButton\nwait 0.3\nshow\n");

                Assert.StartsWith("[Message]", shows[1]);
                Assert.Contains("MessageText: WWW: Connection refused", shows[1]);
                Assert.StartsWith("[Login]", shows[2]);
            }
        }
    }
}
