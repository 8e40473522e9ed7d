/*
 * Builds every generated screen, and checks the login screen's fields and input checks, all
 * without a server. The generator test sets up a client game state by hand, builds the screens
 * while capturing the console, and then looks up each listed screen's root object by name. The
 * login test reads the printed shows of a scripted session.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace CardSlugger.Tests
{
    [Collection("Engine")]
    public class ScreenGeneratorTests
    {
        [Fact]
        public void GeneratorsBuildEveryScreenOfTheList()
        {
            using (Game game = new Game(false))
            {
                // Hosts the player on this test's prefs, and points the shared static state at a
                // new state before setup and generation use it.
                UnityPlayer.Player.Host("Dev", game.Prefs);
                ClientGameState gs = new ClientGameState();
                BaseBehaviour.gs = gs;
                new SetupClientService().Init(gs, "Slugger", "Dev");

                // Captures what generation prints, so a warning about a bad class name fails the
                // test.
                string printed = Game.Printed(() => new UIGen().CreateUIScreens(gs));

                Assert.DoesNotContain("invalid class name", printed);
                Assert.Equal(0.75, GameObject.Find("UIRootChallengeFriend").GetComponentNamed<UILabel>("MyScoresText").OverrideScale);   // the scores header is sized as the rows
                Assert.Equal("LoginButtonBG", GameObject.Find("UIRootLogin").FindChild("LoginButton").GetComponent<UIButton>().tweenTarget.name);   // the button's background takes its hover and press colours

                foreach (string screen in new SluggerGenUIList().GetGenList(gs).Keys)
                {
                    GameObject root = GameObject.Find("UIRoot" + screen);
                    // The screen name is the failure message, so a failure shows which screen is
                    // wrong.
                    Assert.True(root != null, screen);
                    Assert.True(UITools.GetPanel(root) != null, screen);
                    Assert.True(screen == "TopBar" || root.FindChild("Background") != null, screen);   // the top bar is a bare panel
                }
            }
        }
    }

    [Collection("Engine")]
    public class LoginScreenTests
    {
        [Fact]
        public void PlayerStartsOnTheLoginScreenWhichChecksItsInputs()
        {
            using (Game game = new Game(false))
            {
                // Four shows: the empty form, an empty submit, a password too short with a good
                // email, and the sign-up screen. With the text before the first show, the output
                // splits into five parts.
                string[] shows = game.Play("wait 0.5\nshow\nclick LoginButton\nshow\ntype 1EmailInput bob@example.com\ntype 2PasswordInput abc\nclick LoginButton\nshow\nclick SignUpButton\nwait 0.3\nshow\n");

                Assert.Equal(5, shows.Length);
                // The login screen also prints the scoreboard fields at their starting values.
                foreach (string part in new[] { "input 1EmailInput", "input 2PasswordInput", "button LoginButton", "button SignUpButton", "button ForgotPasswordButton", "checkbox KeepLoggedInBox", "TimeText: :20", "RunsText: 0", "InningText: 1", "OutsText: 0", "PointsText: 0" })
                {
                    Assert.Contains(part, shows[1]);
                }
                // Submitting empty checks the email first.
                Assert.Contains("StatusText: Email cannot be blank", shows[2]);
                Assert.Contains("StatusText: Password must be at least 6 characters long", shows[3]);
                Assert.Contains("[SignUp]", shows[4]);
                Assert.Contains("input 1ScreenNameInput", shows[4]);
            }
        }
    }
}
