// Stand-in for the game's server (Dev: http://localhost:81). It answers the client's ?Data= requests by running the
// project's own server-side code, and serves a blank card image for any /i/ path. Not the real server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using Common;
using Domain;
using Domain.CardGame;
using Services;

namespace SluggerServer
{
    public class Server
    {
        private HttpListener listener;
        private IObjectFactory fact = new ObjectFactory();
        private ServerRepositoryFactory repoFact = new ServerRepositoryFactory();
        private IGameSettings settings = new GameSettings();
        private byte[] cardImage;

        public Server(string folder)
        {
            repoFact.Seed(Path.Combine(folder, "seed.json"));
            cardImage = File.ReadAllBytes(Path.Combine(folder, "card.png"));

            fact.Inject<ServerCommands>(new ServerCommands());
            new SetupService().SetupGame(fact, repoFact, settings, "Dev", "Slugger");
        }

        public static int Main(string[] args)
        {
            Server server = new Server(AppContext.BaseDirectory);
            string url = args.Length > 0 ? "http://localhost:" + args[0] : server.settings.Find("DevWELRATIXSiteUrl");
            server.Start(url);
            Console.WriteLine("Slugger server stand-in listening at " + url);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        public void Start(string url)
        {
            listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }

                byte[] body;
                try { body = Answer(ctx.Request.Url.AbsolutePath, ctx.Request.Url.Query); }
                catch (Exception e) { body = Encoding.ASCII.GetBytes(Serialize(new List<Result> { new Result("Server error: " + e.Message) })); }
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        }

        private byte[] Answer(string path, string query)
        {
            if (path.StartsWith("/i/")) return cardImage;

            IDictionary<string, string> vars = new Dictionary<string, string>();
            foreach (string pair in query.TrimStart('?').Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) vars[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
            }

            string data;
            vars.TryGetValue("Data", out data);
            IList<Command> commands = CommandUtils.DeserializeCommands(Encoding.ASCII.GetString(Convert.FromBase64String(data ?? string.Empty)));

            GameState gs = new GameState { IsServer = true, fact = fact, repoFact = repoFact, settings = settings, rs = new ResultSet() };
            gs.data = fact.GetInstance<IGameDataService>().GetGameData(fact, repoFact, settings);
            string userId, sessionId;
            if (vars.TryGetValue("userid", out userId) && vars.TryGetValue("sessionid", out sessionId))
            {
                CardGameUser user = repoFact.Find<CardGameUser>().Load(userId);
                if (user != null && user.SessionId == sessionId) gs.user = user;
            }

            foreach (Command comm in commands)
            {
                if (gs.user == null && comm.Name != CommandList.Login && comm.Name != CommandList.SignUp && comm.Name != CommandList.ForgotPassword)
                {
                    gs.rs.AddResult(new Result { Name = comm.Name });   // as the client, only the login commands go without a user
                    continue;
                }
                CommandInfo info;
                if (!CommandService._commands.TryGetValue(comm.Name ?? string.Empty, out info))
                {
                    gs.rs.AddResult(new Result("Unknown command " + comm.Name));
                    continue;
                }
                gs.rs.AddResult((Result)info.CallingObj.GetType().GetMethod(info.MethodName).Invoke(info.CallingObj, new object[] { gs, comm }));
            }
            return Encoding.ASCII.GetBytes(Serialize(gs.rs.Results));
        }

        private static string Serialize(IList<Result> results)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                new BinaryFormatter().Serialize(stream, results);
                return Convert.ToBase64String(stream.ToArray());
            }
        }
    }
}
