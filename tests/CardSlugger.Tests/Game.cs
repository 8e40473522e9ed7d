using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SluggerServer;
using Services;
using UnityEngine;
using Xunit;

namespace CardSlugger.Tests
{
    /// <summary>
    /// The engine stand-in is one per process: the tests that run it take turns.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    /// <summary>
    /// Runs the player stand-in in-process on a script of typed commands, against a server stand-in of its own
    /// on a free port, and gives what it printed.
    /// </summary>
    public class Game : IDisposable
    {
        /// <summary>
        /// Each Game gets its own prefs file so a saved user or the sound setting never carries
        /// into another test. Dispose deletes it.
        /// </summary>
        public string Prefs = Path.Combine(Path.GetTempPath(), "slugger-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private Server server;

        public Game(bool withServer = true)
        {
            // Port 1 on loopback has no listener, so without a server every request fails with
            // "Connection refused".
            ClientCommandService.BaseURI = "http://127.0.0.1:1";
            if (!withServer) return;
            // Port 0 lets the system pick a free port. The port is read and the listener closed so
            // the server can bind it.
            System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            probe.Start();
            int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;   // a free port
            probe.Stop();
            // The server loads its files from the test output directory.
            server = new Server(AppContext.BaseDirectory);
            server.Start("http://localhost:" + port);
            ClientCommandService.BaseURI = "http://localhost:" + port;
        }

        public static string SignUp(string name = "Casey", string email = "casey@example.com")
        {
            // The waits let each screen's transition finish before the next input. The inputs are
            // named with their tab order.
            return "wait 0.5\nclick SignUpButton\nwait 0.3\ntype 1ScreenNameInput " + name + "\ntype 2EmailInput " + email + "\ntype 3PasswordInput batter99\nclick SignUpButton\nwait 1\n";
        }

        public static string LogIn(string password = "batter99", bool clickKeepLoggedIn = false)
        {
            return "type 1EmailInput casey@example.com\ntype 2PasswordInput " + password + "\n" + (clickKeepLoggedIn ? "click KeepLoggedInBox\n" : string.Empty) + "click LoginButton\nwait 1\n";
        }

        /// <summary>
        /// CloseButton first closes the menu that is open, then LogoutButton is clicked on the card
        /// screen.
        /// </summary>
        public const string LogOut = "click CloseButton\nwait 0.3\nclick LogoutButton\nwait 0.5\n";

        /// <summary>
        /// Starts the player on the script: what it printed before the first show, then what each show printed.
        /// </summary>
        public string[] Play(string script)
        {
            // Each Play starts a fresh player, but the prefs file and the server are kept. Saved
            // users, settings and games therefore survive between Plays of one Game.
            Run(string.Empty, true);
            return Run(script);
        }

        /// <summary>
        /// Goes on running the player started last on more of the script.
        /// </summary>
        public string[] Run(string script, bool start = false)
        {
            // Each show's output ends with "---\n". Splitting on it gives what printed before the
            // first show, then one element per show.
            return Printed(() =>
            {
                if (start)
                {
                    // Clearing gs first lets the loop below tell when InitProject has made a new
                    // one. With the old gs still set, the wait would end at once.
                    BaseBehaviour.gs = null;
                    UnityPlayer.Player.Host("Dev", Prefs);
                    while (BaseBehaviour.gs == null) Engine.Tick(1f / 30);   // InitProject has started: the game is set up
                    BaseBehaviour.gs.settings.Add("DevWELRATIXArtBase", ClientCommandService.BaseURI);   // card images from this server too
                }
                UnityPlayer.Player.Loop(new StringReader(script));
            }).Split("---\n");
        }

        /// <summary>
        /// What the action printed.
        /// </summary>
        public static string Printed(Action action)
        {
            // The console is restored in finally so a failing action does not leave later tests'
            // output captured here.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>
        /// Pitches and answers the card as a player reading the screen would: the first `right` questions with the
        /// answer Dev marks "(C) ", the others wrongly. Gives the shows after the pitch, each answer, and the card's end.
        /// </summary>
        public string[] PlayCard(int right)
        {
            string shown = Until(Run("wait 1\nclick PitchButton\nwait 1.5\nshow\n")[1], s => s.Contains("button AnswerButton0"));
            string all = shown;
            // A card has at most four questions. The loop stops early once no answer buttons are
            // shown.
            for (int q = 0; q < 4 && shown.Contains("button AnswerButton0"); q++)
            {
                // In Dev the right answer's label starts with "(C) ", and its button digit is read
                // from that.
                int correct = int.Parse(Regex.Match(shown, @"button AnswerButton(\d): \(C\)").Groups[1].Value);
                string question = Regex.Match(shown, @"CategoryText: [^\n]*\n").Value;
                // A wrong answer is the next button round, for example right 3 gives 0.
                shown = Run("click AnswerButton" + (q < right ? correct : (correct + 1) % 4) + "\nwait 1.2\nshow\n")[1];
                shown = Until(shown, s => !s.Contains(question));   // the answer's result has given way
                all += "---\n" + shown;
                // A wrong first answer is an out and ends the card, so no further question is
                // answered.
                if (q == 0 && right == 0) break;
            }
            // The last element is the card's end, half a second after the final answer.
            return (all + "---\n" + Run("wait 0.5\nshow\n")[1]).Split("---\n");
        }

        /// <summary>
        /// Lets the game run on a tenth of a second at a time, ten seconds at most, until what it shows passes the check:
        /// the show that passed, else the last one.
        /// </summary>
        public string Until(string shown, Func<string, bool> check)
        {
            // 100 waits of 0.1 s give ten seconds at most.
            for (int i = 0; i < 100 && !check(shown); i++) shown = Run("wait 0.1\nshow\n")[1];
            return shown;
        }

        public string StartGame(string gameType)
        {
            return Run("click MainMenuButton\nwait 0.3\nclick NewGameButton\nwait 0.3\nclick " + gameType + "Button\nwait 1\nshow\n")[1];
        }

        /// <summary>
        /// Plays a one inning game to its end: a home run, then three outs.
        /// </summary>
        public string FinishGame(string gameType = "VintageHoF")
        {
            StartGame(gameType);
            PlayCard(4);
            // Two outs here. The third comes from the last card, whose end show is returned.
            for (int i = 0; i < 2; i++) PlayCard(0);
            return PlayCard(0).Last();
        }

        public void Dispose()
        {
            if (server != null) server.Stop();
            File.Delete(Prefs);
            // The address is cleared so a later test never reaches this test's stopped server.
            ClientCommandService.BaseURI = string.Empty;
        }
    }
}
