/// <summary>
/// Handles the "Loading" screen, which NewGameButtonHandler shows after asking to start a game.
/// </summary>
public class LoadingScreenHandler : ScreenHandler
{
	public override string GetScreenName()
	{
		return "Loading";
	}
}
