/*
 * Sets up the client at startup. Init creates the settings, object factory and repository factory,
 * stores them on the ClientGameState, runs the shared SetupService and registers the Unity-side
 * services. It then starts a coroutine that generates the screens a frame later and, after another
 * frame, runs AfterSetupUI. AfterSetupUI loads the local user, shows the scoreboard and the
 * initial login screen, and redraws the client UI. BaseBehaviour holds the static GameState and
 * error text that the game's MonoBehaviours share.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Common;
using Domain;
using Services;

public class SetupClientService
{
    /// <summary>
    /// These fields are static, so a second Init replaces them for every instance of this class.
    /// </summary>
    private static IObjectFactory fact;
    private static IRepositoryFactory repoFact;
    private static SetupService setupService;
    public SetupClientService()
    {
    }

    private static IGameSettings settings = null;
    public void Init(ClientGameState gs, string gamePrefix, string env)
    {
        if (gs == null) return;

        ForceObjectCreation foc = new ForceObjectCreation();
        // Wire up the MVC:
        settings = new GameSettings();
        repoFact = new UnityRepositoryFactory();
        fact = new ObjectFactory();

        gs.settings = settings;
        gs.fact = fact;
        gs.repoFact = repoFact;
        gs.rs = new ResultSet();

        try
        {

            setupService = new SetupService();
            setupService.SetupGame(fact, repoFact, settings, env, gamePrefix);
            SetupOtherObjects(gs);

            gs.initObject = GameObject.Find("__Init");
            gs.camera = (Camera)UnityEngine.Object.FindObjectOfType(typeof(Camera));
            if (gs.initObject != null)
            {
                gs.initComponent = gs.initObject.GetComponent<InitProject>();
            }

            gs.StartCoroutine(SetupUI(gs));
        }
        catch (Exception e)
        {
            // Failures are not rethrown; only the stack trace is kept in
            // BaseBehaviour.ErrorString. A failure in an earlier step means the UI coroutine is
            // never started.
            BaseBehaviour.ErrorString = e.StackTrace;
        }
    }

    private IEnumerator SetupUI( GameState gs )
    {
        // Each yield defers the next step by one frame.
        yield return 1;

        UIGen gen = new UIGen();
        gen.CreateUIScreens(gs);
        yield return 1;
        AfterSetupUI(gs);
    }

    public virtual void AfterSetupUI( GameState gs )
    {
        SetupPitcher pitcher = new SetupPitcher();
        pitcher.Setup(gs);

        Domain.CardGame.ICardGameUserService userService = gs.fact.GetInstance<Domain.CardGame.ICardGameUserService>();

        IRepository<Domain.CardGame.CardGameUser> rep = gs.repoFact.Find<Domain.CardGame.CardGameUser>();
        Domain.CardGame.CardGameUser user = rep.Load(userService.LocalUserId);
        
        // The user is null when nothing is stored locally, and ShowInitialLoginScreen then falls
        // back to the Login screen.
        gs.user = user;

        Debug.Log("USER: " + user);
        IScreenService svc = gs.fact.GetInstance<IScreenService>();
        svc.ShowScreen(gs, "Scoreboard", true);

        ClientLoginService loginScreenService = gs.fact.GetInstance<ClientLoginService>();
        loginScreenService.ShowInitialLoginScreen(gs);

        gs.Dispatch("ShowSoundButton");

        Services.CardGame.CardGameUIHandler handler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        handler.ShowClientUI(gs);
    }

    public void LoadArt( GameState gs )
    {
    }

    public void SetupOtherObjects(ClientGameState gs)
    {
        if (gs == null || gs.fact == null) return;

        gs.fact.Inject<IScreenService>(new UnityScreenService());
        gs.fact.Inject<IWWWFactory>(new UnityWWWFactory());
        gs.fact.Inject<IArtService>(new ClientArtService());
        gs.fact.Inject<Services.CardGame.CardGameUIHandler>(new UnityCardGameUIHandler());
        gs.fact.Inject<ClientLoginService>(new ClientLoginService());
        gs.fact.Inject<Services.IAudioService>(new ClientAudioService());


        gs.fact.Inject<SoundService>(new SoundService());

        // Game data is loaded here, with SaveNewDataToDB turned off, only when the registered data
        // service is the Slugger one; otherwise gs.data is left as it was.
        Services.Slugger.SluggerCardGameDataService service = gs.fact.GetInstance<IGameDataService>() as Services.Slugger.SluggerCardGameDataService;
        if (service != null)
        {
            service.SaveNewDataToDB = false;
            gs.data = service.GetGameData(gs.fact, gs.repoFact, gs.settings, false);
        }


    }

}

/// <summary>
/// Base of the game's MonoBehaviours: the one client GameState, set by InitProject.
/// </summary>
public class BaseBehaviour : MonoBehaviour
{
    /// <summary>
    /// Static, so every behaviour sees the same state, and it stays null until it is assigned.
    /// </summary>
    public static GameState gs;
    /// <summary>
    /// Holds the stack trace of a failed Init; it stays empty when Init succeeds.
    /// </summary>
    public static string ErrorString = string.Empty;
}
