/*
 * Builds the service registrations and settings for a game session. SetupGame registers default
 * services in the object factory, resolves the environment and game prefix, rebuilds settings,
 * then finds a subclass named after the game prefix and lets it override services and settings.
 * Subclasses hook in through the virtual SetupServiceOverrides and SetupSettingsOverrides, which
 * are empty here, and can call SetupDefaultNetworkHostingData to fill a full set of
 * per-environment host settings.
 */
using System;
using Domain;
using Common;
using System.Reflection;
using Services.ClientServer;

namespace Services
{
    public class SetupService
    {
        /// <summary>
        /// Space-separated environment names; settings keys such as DevDataPrefix start with one of
        /// them.
        /// </summary>
        public static String EnvList = "Dev Test Live";

        private static String _gamePrefixList = "";

        /// <summary>
        /// Registers the default implementation of each service; several are stub or mock versions,
        /// and a game-specific setup can register its own afterwards. settings is not read here.
        /// </summary>
        public virtual void SetupObjectFactory(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings)
        {
            if (fact == null) return;
            if (repoFact == null) return;
            fact.Inject<IAnalyticsService>(new StubAnalyticsService());
            fact.Inject<IArtService>(new ArtService());
            fact.Inject<IAudioService>(new StubAudioService());
            fact.Inject<ClientCommandService>(new ClientCommandService());
            fact.Inject<CommandService>(new CommandService());
            fact.Inject<IGameCenterService>(new StubGameCenterService());
            fact.Inject<IGameDataService>(new GameDataService<GameData>());
            fact.Inject<GameStateService>(new GameStateService());
            fact.Inject<ILogService>(new ClientLogService(repoFact));
            fact.Inject<INetworkService>(new MockNetworkService());
            fact.Inject<IQueueService>(new MockQueueService());
            fact.Inject<ResultHandlerService>(new ResultHandlerService());
            fact.Inject<IUserStubRepository>(new MockUserStubRepository());
            fact.Inject<IWWWFactory>(new StubWWWFactory());
            fact.Inject<IScreenService>(new StubScreenService());
            fact.Inject<IMailService>(new StubMailService());
            fact.Inject<ChallengeService>(new ChallengeService());
            fact.Inject<Domain.CardGame.ICardGameUserService>(new CardGame.CardGameUserService());
            fact.Inject<Domain.CardGame.ICardGameLeaderboardService>(new CardGame.CardGameLeaderboardService());

            fact.Inject<Domain.CardGame.ICardGameRepository>(new CardGame.ClientCardGameRepository());

            fact.Inject<CardGame.CardGameUIHandler>(new CardGame.CardGameUIHandler());
        }

        public virtual void SetupGame(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings, String env = "", string gamePrefix = "")
        {
            if (fact == null) return;
            if (repoFact == null) return;
            if (settings == null) return;

            // The CommandService registration serves as the sign that defaults are in place, so a
            // second SetupGame keeps the existing instances.
            if (fact.GetInstance<CommandService>() == null) SetupObjectFactory(fact, repoFact, settings);
            CommandService comms = fact.GetInstance<CommandService>();
            // this is the default
            comms.SetupServerCommands(fact, false);

            IRoleService roleService = fact.GetInstance<IRoleService>();
            // Empty arguments fall back to the role service's Env and GamePrefix; with no role
            // service they stay empty.
            if (String.IsNullOrEmpty(env) && roleService != null) env = roleService.GetSetting("Env");
            if (String.IsNullOrEmpty(gamePrefix) && roleService != null) gamePrefix = roleService.GetSetting("GamePrefix");

            // Settings must be rebuilt before the lookup, since GetSpecificSetupObject reads
            // GamePrefix from them.
            ResetSettings(settings, env, gamePrefix);
            SetupService specObj = GetSpecificSetupObject(settings);
            if (specObj != null) specObj.SetupServiceOverrides(fact, repoFact, settings);
            // Server commands are set up a second time, with true, once the game-specific services
            // are injected.
            comms.SetupServerCommands(fact, true);
        }

        public virtual void ResetSettings(IGameSettings settings, String env, string gamePrefix)
        {
            if (settings == null) return;
            // Clear wipes every earlier value, so Env and GamePrefix are added back first and the
            // game-specific overrides are applied last, over the base settings.
            settings.Clear();
            settings.Add("Env", env);
            settings.Add("GamePrefix", gamePrefix);
            SetupSettings(settings);
            SetupService specObj = GetSpecificSetupObject(settings);
            if (specObj != null) specObj.SetupSettingsOverrides(settings);
        }

        public virtual SetupService GetSpecificSetupObject(IGameSettings settings)
        {
            SetupService obj = null;
            if (settings == null) return null;
            // The class is found by name: a GamePrefix of Slugger looks for SluggerSetupService.
            string game = settings.Find("GamePrefix");
            if (String.IsNullOrEmpty(game)) return null;

            string setupTypeName = game + "SetupService";

            // When the runtime type's full name contains ServicesLatest, the ServerSetupService
            // variant is looked up instead.
            if (this.GetType().FullName.IndexOf("ServicesLatest") >= 0) setupTypeName = game + "ServerSetupService";

            Type[] typelist = null;
            try
            {
                // Only the runtime type's assembly is searched; a load failure is written to the
                // console and the method returns null.
                typelist = System.Reflection.Assembly.GetAssembly(this.GetType()).GetExportedTypes();
            }
            catch (Exception e)
            {
                Console.WriteLine("Game setup types failed to load: " + e.Message);
            }
            if (typelist == null) return null;
            Type found = null;
            foreach (Type type in typelist)
            {
                if (!type.IsClass) continue;
                // Matching uses the short type name, so the first class with that name in any
                // namespace wins.
                if (type.Name == setupTypeName)
                {
                    found = type;
                    break;
                }
            }
            if (found != null)
            {
                try
                {
                    // Each call creates a new instance; the as cast gives null for a class that
                    // does not derive from SetupService, and a constructor failure is logged and
                    // also gives null.
                    obj = Activator.CreateInstance(found) as SetupService;
                }
                catch (Exception e)
                {
                    Console.WriteLine("Game setup " + setupTypeName + " failed: " + e.Message);
                }
            }
            return obj;
        }

        public virtual void SetupServiceOverrides(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings)
        {
        }

        public virtual void SetupSettings(IGameSettings settings)
        {
            // Test shares the Dev data prefix.
            settings.Add("DevDataPrefix", "Dev");
            settings.Add("TestDataPrefix", "Dev");
            settings.Add("LiveDataPrefix", "Live");

            settings.Add("HostingService", "Azure");
            settings.Add("NetworkName", "Facebook");
            settings.Add("LocalGameId", "LocalGameId");

            settings.Add("Website", "");
            settings.Add("CustomerServiceEmail", "");
            settings.Add("AppStoreUrl", "http://www.apple.com/itunes/charts/");

            settings.Add("iTunesSandboxVerifyPurchaseHost", "https://sandbox.itunes.apple.com/verifyReceipt");
            settings.Add("iTunesVerifyPurchaseHost", "https://buy.itunes.apple.com/verifyReceipt");
            
        }

        public virtual void SetupSettingsOverrides(IGameSettings settings)
        {
        }

        /// <summary>
        /// Adds Dev, Test and Live variants of eight host settings, each keyed as environment plus
        /// networkName plus a suffix such as ArtBase. Dev points at the local host, Test at names
        /// built from hostStr plus test, Live at names built from hostStr alone; e.g. hostStr
        /// slugger gives a Live AppNamespace of slugger and a Test AppNamespace of sluggertest.
        /// </summary>
        public virtual void SetupDefaultNetworkHostingData(IGameSettings settings, string hostStr, string networkName)
        {
            // Any missing argument skips the whole block, so none of these keys are added.
            if (string.IsNullOrEmpty(hostStr)) return;
            if (settings == null) return;
            if (string.IsNullOrEmpty(networkName)) return;

            settings.Add("Dev" + networkName + "ArtBase", "http://localhost:81");
            settings.Add("Test" + networkName + "ArtBase", "http://" + hostStr + "test.cloudapp.net");
            settings.Add("Live" + networkName + "ArtBase", "http://" + hostStr + ".cloudapp.net");
            settings.Add("Dev" + networkName + "SiteUrl", "http://localhost:81");
            settings.Add("Test" + networkName + "SiteUrl", "http://" + hostStr + "test.cloudapp.net");
            settings.Add("Live" + networkName + "SiteUrl", "http://" + hostStr + ".cloudapp.net");
            settings.Add("Dev" + networkName + "RealtimeHost", "localhost");
            settings.Add("Test" + networkName + "RealtimeHost", hostStr + "testrt.cloudapp.net");
            settings.Add("Live" + networkName + "RealtimeHost", hostStr + "rt.cloudapp.net");
            settings.Add("Dev" + networkName + "RealtimePort", "82");
            settings.Add("Test" + networkName + "RealtimePort", "80");
            settings.Add("Live" + networkName + "RealtimePort", "80");
            settings.Add("Dev" + networkName + "CanvasPage", "http://apps.facebook.com/" + hostStr + "dev");
            settings.Add("Test" + networkName + "CanvasPage", "http://apps.facebook.com/" + hostStr + "test");
            settings.Add("Live" + networkName + "CanvasPage", "http://apps.facebook.com/" + hostStr);
            settings.Add("Dev" + networkName + "CanvasUrl", "http://localhost:81");
            settings.Add("Test" + networkName + "CanvasUrl", "http://" + hostStr + "test.cloudapp.net");
            settings.Add("Live" + networkName + "CanvasUrl", "http://" + hostStr + ".cloudapp.net");
            settings.Add("Dev" + networkName + "SecureCanvasUrl", "https://localhost:81");
            settings.Add("Test" + networkName + "SecureCanvasUrl", "https://" + hostStr + "test.cloudapp.net");
            settings.Add("Live" + networkName + "SecureCanvasUrl", "https://" + hostStr + ".cloudapp.net");
            settings.Add("Dev" + networkName + "AppNamespace", hostStr + "dev");
            settings.Add("Test" + networkName + "AppNamespace", hostStr + "test");
            settings.Add("Live" + networkName + "AppNamespace", hostStr);
        }
    }
}
