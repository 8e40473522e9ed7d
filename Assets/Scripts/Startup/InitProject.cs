using UnityEngine;

/// <summary>
/// On the GameObject __Init of the Slugger scene: when it starts, it creates the client's GameState and wires the game.
/// Env is set by the loader of the start scene (SluggerDevLoad, SluggerTestLoad, SluggerLiveLoad).
/// </summary>
public class InitProject : MonoBehaviour
{
    public static string Env;

    /// <summary>
    /// Env must be set before this runs. The state is published to BaseBehaviour.gs before Init, so
    /// behaviours can reach it during setup.
    /// </summary>
    private void Start()
    {
        ClientGameState gs = new ClientGameState();
        BaseBehaviour.gs = gs;
        new SetupClientService().Init(gs, "Slugger", Env);
    }
}
