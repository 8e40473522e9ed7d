/*
 * Runs the client's side of the game state. Coroutines go through InitProject's MonoBehaviour, so
 * callers without one, like UnityWWW and RenderUtils, can still wait over frames. Dispatch turns
 * named events from the services into screen changes through the factory's IScreenService and
 * CardGameUIHandler. The two load events repaint a paged screen already on display.
 */
using System.Collections;
using Domain;
using Services.CardGame;
using UnityEngine;

/// <summary>
/// The client's GameState: its coroutines run on InitProject, and what the services dispatch is shown here.
/// </summary>
public class ClientGameState : GameState
{
    public GameObject initObject;
    public InitProject initComponent;
    public Camera camera;

    public ClientGameState()
    {
        IsServer = false;
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        // Before InitProject is attached, nothing starts and null is returned. RenderUtils treats
        // that as a signal to finish at once.
        if (initComponent == null) return null;
        return initComponent.StartCoroutine(routine);
    }

    public override void Dispatch(string name, object arg1 = null, object arg2 = null, object arg3 = null, object arg4 = null, object arg5 = null)
    {
        // Logging is handled before the factory check, so it works even before the factory is set
        // up.
        if (name == "Log")
        {
            if (arg1 != null) Debug.Log(arg1.ToString());
            return;
        }
        if (fact == null) return;

        IScreenService screens = fact.GetInstance<IScreenService>();
        CardGameUIHandler handler = fact.GetInstance<CardGameUIHandler>();
        // Names not listed here are ignored.
        switch (name)
        {
            case "OnLogin":
                handler.ShowClientUI(this);
                break;
            case "HideLoadingScreen":
                screens.RemoveScreen(this, "Loading", false);
                break;
            case "ShowError":
            case "ShowBigFadeMessage":
                screens.ShowScreen(this, "Message", false, arg1);
                break;
            case "OnStartedGame":
                // A new game clears the last finished game and resets game and screen data. Then
                // it removes all screens so the play area is left showing.
                finishedGame = null;
                handler.ResetData(this, game, null);
                handler.ResetScreenData(this);
                screens.RemoveAllScreens(this, false);
                break;
            case "OnLoadedGame":
                screens.ShowScreen(this, "ContinueGame", false, arg1);
                break;
            case "ShowDownloadError":
                UnityCardGameUIHandler cardHandler = handler as UnityCardGameUIHandler;
                if (cardHandler != null) cardHandler.ShowDownloadError(this);
                break;
            case "ShowSoundButton":
                string sprite = fact.GetInstance<SoundService>().GetSoundIsOff(this) ? "SoundOff" : "SoundOn";
                // The sprite name is "SoundOff" or "SoundOn" plus the platform's button suffix.
                UISprite look = GameObject.Find("UIRootCardQuestions").GetComponentNamed<UISprite>(UnityCardGameUIHandler.SoundButton);
                if (look != null) look.spriteName = sprite + UITools.GetButtonFileSuffix(this);
                break;
            case "OnLoadCompletedGames":
                ShowPageAgain("CompletedGames");
                break;
            case "OnLoadLeaderboards":
                ShowPageAgain("LeaderboardSubcategories");
                break;
        }
    }

    /// <summary>
    /// A paged screen that is shown shows its page again with the new data.
    /// </summary>
    private void ShowPageAgain(string screen)
    {
        GameObject go = GameObject.Find("UIRoot" + screen);
        // If the root is not found, GetComponentNamed returns null for the null object, so nothing
        // is redrawn. An empty name searches the whole root.
        PageScreenHandler page = go.GetComponentNamed<PageScreenHandler>(string.Empty);
        // Passing StartPos keeps the page the reader was on, and ShowDataPage resets it to 0 if
        // the new data is shorter.
        if (page != null) page.ShowDataPage(page.StartPos);
    }
}
