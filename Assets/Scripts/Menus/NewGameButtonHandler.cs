using Services;
using Domain;
using Domain.CardGame;
using Common;

/// <summary>
/// Starts a game of the type whose ShortName is the button's name less "Button".
/// </summary>
public class NewGameButtonHandler : BaseBehaviour
{
	public void OnClick()
	{
		CardGameData data = gs.data as CardGameData;
		if (gs.fact == null || data == null || data.GameTypes == null) {
			return;
		}

		// Every "Button" is removed, e.g. "SoloButton" gives "Solo"; with no matching ShortName
		// the click does nothing.
		string shortName = name.Replace("Button", string.Empty);
		foreach (CardGameType gameType in data.GameTypes) {
			if (gameType.ShortName != shortName) {
				continue;
			}
			Command cmd = new Command();
			cmd.Name = CommandList.StartCardGame;
			cmd.SetVar("gametype", gameType.Id.ToString());
			gs.fact.GetInstance<ClientCommandService>().GetData(gs, cmd);

			gs.fact.GetInstance<IScreenService>().ShowScreen(gs, "Loading", false, null);
			// Only the first game type with that ShortName is started.
			return;
		}
	}
}
