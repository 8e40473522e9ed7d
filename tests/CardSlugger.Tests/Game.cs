using System;
using System.IO;
using SluggerServer;
using Services;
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

        public string Play(string script)
        {
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try
            {
                UnityPlayer.Player.Run(new StringReader(script), "Dev", Prefs);
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        public void Dispose()
        {
            if (server != null) server.Stop();
            File.Delete(Prefs);
            ClientCommandService.BaseURI = string.Empty;
        }
    }
}
