/*
 * Drives sign-up, log-in, keep-logged-in, log-out and the forgotten-password link through typed
 * scripts and checks the printed screens and the saved local user. Each test runs its own Game
 * with its own local server and prefs file. Play restarts the player on that same prefs file, so
 * whatever one Play saves is there at the next start. Play splits what was printed at each show:
 * index 0 holds what came before the first show, so the first show is at index 1.
 */
using Domain.CardGame;
using Services.CardGame;
using UnityEngine;
using Xunit;

namespace CardSlugger.Tests
{
    [Collection("Engine")]
    public class AccountTests
    {
        [Fact]
        public void SignUpShowsTheMainMenuAndRefusesAUsedEmail()
        {
            using (Game game = new Game())
            {
                // Signs up a new user, then shows the screen it lands on.
                string[] shows = game.Play(Game.SignUp() + "show\n");
                // The same email in other letter case counts as used.
                string[] refused = game.Play(Game.SignUp("Robin", "Casey@Example.com") + "show\n");   // the next start: Login, with the saved user

                Assert.Contains("[MainMenu]", shows[1]);
                Assert.Contains("[SignUp]", refused[1]);
                Assert.Contains("StatusText: Email already in use", refused[1]);
                Assert.NotNull(new UnityRepositoryFactory().Find<CardGameUser>().Load(new CardGameUserService().LocalUserId));   // a refused sign-up keeps it
            }
        }

        [Fact]
        public void LogInShowsTheMainMenuAndTheCardScreenButtonsOrTheServersMessage()
        {
            using (Game game = new Game())
            {
                // Signs up and logs out, then logs in with a wrong password, then with the right
                // one: shows[1] is the failed try and shows[2] is after the good one.
                string[] shows = game.Play(Game.SignUp() + Game.LogOut + Game.LogIn("wrong123") + "show\nwait 2.5\n" + Game.LogIn() + "show\n");

                Assert.Contains("StatusText: Wrong email or password", shows[1]);
                Assert.Contains("[MainMenu]", shows[2]);
                // The screen after log-in carries the card screen's buttons as well as the menu.
                foreach (string button in new[] { "MainMenuButton", "SecondaryMenuButton", "LogoutButton", "HelpButton", "SoundButton" })
                {
                    Assert.Contains("button " + button, shows[2]);
                }
            }
        }

        [Fact]
        public void KeepLoggedInLogsInAtTheNextStartElseTheEmailIsFilledIn()
        {
            using (Game game = new Game())
            {
                // Logs in with the keep-logged-in box clicked, so the saved prefs ask for log-in
                // at the next start.
                game.Play(Game.SignUp() + Game.LogOut + Game.LogIn(clickKeepLoggedIn: true));
                // Starts the player again with no script and ticks only twice, at 0.03 s each, so
                // the screen can be caught while the automatic log-in is still under way.
                game.Run(string.Empty, true);
                Engine.Tick(0.03f);
                Engine.Tick(0.03f);
                Assert.NotNull(GameObject.Find("UIRootLoading"));
                // Run goes on with the same player rather than restarting. Logging in again with
                // the box clicked a second time leaves the next start on the login screen.
                string[] kept = game.Run("wait 1.5\nshow\n" + Game.LogOut + Game.LogIn(clickKeepLoggedIn: true));
                string[] notKept = game.Play("wait 1\nshow\n");

                Assert.Contains("[MainMenu]", kept[1]);
                Assert.Contains("[Login]", notKept[1]);
                // The email is stored and filled in lower case.
                Assert.Contains("input 1EmailInput: casey@example.com", notKept[1]);
            }
        }

        [Fact]
        public void LogOutShowsTheLoginScreenAndForgetsTheUser()
        {
            using (Game game = new Game())
            {
                string[] shows = game.Play(Game.SignUp() + Game.LogOut + "show\n");

                Assert.Contains("[Login]", shows[1]);
                // Logging out deletes the saved user record, so loading it by the local id gives
                // null.
                Assert.Null(new UnityRepositoryFactory().Find<CardGameUser>().Load(new CardGameUserService().LocalUserId));
            }
        }

        [Fact]
        public void ForgottenPasswordOpensThePasswordPageWithAValidEmail()
        {
            // No server is needed, because the link only opens a page. No show is in the script,
            // so all the output is in shows[0].
            using (Game game = new Game(false))
            {
                // Tries a valid email, an invalid one and one with a plus sign, in that order.
                string[] shows = game.Play("wait 0.5\ntype 1EmailInput casey@example.com\nclick ForgotPasswordButton\ntype 1EmailInput nobody\nclick ForgotPasswordButton\n"
                    + "type 1EmailInput casey+sox@example.com\nclick ForgotPasswordButton\n");

                Assert.Contains("OpenURL: http://www.garverio.com/games/Password?e=casey%40example.com\n", shows[0]);
                Assert.Contains("OpenURL: http://www.garverio.com/games/Password?e=casey%2Bsox%40example.com\n", shows[0]);   // the page reads the same address
                // The invalid email opens the page with no query string. The trailing newline
                // makes this match the whole URL and not a prefix.
                Assert.Contains("OpenURL: http://www.garverio.com/games/Password\n", shows[0]);
            }
        }
    }
}
