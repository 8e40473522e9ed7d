using Domain;
using Services.CardGame;

/// <summary>
/// On the card screen's Home button: shows the MainMenu when the game can be left.
/// </summary>
public class LeaveGameScreenHandler : BaseBehaviour
{
	public void OnClick()
	{
		// Clicks do nothing while the UI handler reports that the game cannot be left.
		if (gs.fact == null || !gs.fact.GetInstance<CardGameUIHandler>().CanLeaveGame(gs)) {
			return;
		}
		gs.fact.GetInstance<IScreenService>().ShowScreen(gs, "MainMenu", false, null);
	}
}
