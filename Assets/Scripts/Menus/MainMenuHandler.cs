/// <summary>
/// Handler of the "MainMenu" screen, which does nothing beyond naming it.
/// </summary>
public class MainMenuHandler : ScreenHandler
{
	public override string GetScreenName()
	{
		return "MainMenu";
	}
}
