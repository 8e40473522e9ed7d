using System;
using System.IO;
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
        public string Prefs = Path.Combine(Path.GetTempPath(), "slugger-prefs-" + Guid.NewGuid().ToString("N") + ".txt");
        private Server server;

        public Game(bool withServer = true)
        {
            ClientCommandService.BaseURI = "http://127.0.0.1:1";
            if (!withServer) return;
            int port = new Random().Next(20000, 40000);
            server = new Server(AppContext.BaseDirectory);
            server.Start("http://localhost:" + port);
            ClientCommandService.BaseURI = "http://localhost:" + port;
        }

        public static string SignUp(string name = "Casey", string email = "casey@example.com")
        {
            return "wait 0.5\nclick SignUpButton\nwait 0.3\ntype 1ScreenNameInput " + name + "\ntype 2EmailInput " + email + "\ntype 3PasswordInput batter99\nclick SignUpButton\nwait 1\n";
        }

        public static string LogIn(string password = "batter99", bool clickKeepLoggedIn = false)
        {
            return "type 1EmailInput casey@example.com\ntype 2PasswordInput " + password + "\n" + (clickKeepLoggedIn ? "click KeepLoggedInBox\n" : string.Empty) + "click LoginButton\nwait 1\n";
        }

        public const string LogOut = "click CloseButton\nwait 0.3\nclick LogoutButton\nwait 0.5\n";

        /// <summary>
        /// Starts the player on the script: what it printed before the first show, then what each show printed.
        /// </summary>
        public string[] Play(string script)
        {
            Run(string.Empty, true);
            return Run(script);
        }

        /// <summary>
        /// Goes on running the player started last on more of the script.
        /// </summary>
        public string[] Run(string script, bool start = false)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                if (start)
                {
                    BaseBehaviour.gs = null;
                    UnityPlayer.Player.Host("Dev", Prefs);
                    while (BaseBehaviour.gs == null) Engine.Tick(1f / 30);   // InitProject has started: the game is set up
                    BaseBehaviour.gs.settings.Add("DevWELRATIXArtBase", ClientCommandService.BaseURI);   // card images from this server too
                }
                UnityPlayer.Player.Loop(new StringReader(script));
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString().Split("---\n");
        }

        public void Dispose()
        {
            if (server != null) server.Stop();
            File.Delete(Prefs);
            ClientCommandService.BaseURI = string.Empty;
        }
    }
}
