/*
 * Handles the LoadGameData reply: stores the game data on the state, saves it through the game
 * data service, preloads audio and art, and sets the EverLoadedData setting.
 */
using Common;
using Domain;
using Domain.CardGame;

namespace Services.Commands
{
	/// <summary>
	/// Load game data handler.
	/// </summary>
	public class LoadGameDataHandler : IResultHandler
	{
		public LoadGameDataHandler ()
		{
		}

		public string GetCommandName() { 
			return CommandList.LoadGameData;

		}

		public bool HandleResult ( GameState gs, Result res ) {
			if ( gs == null || gs.settings == null || res == null || !res.Ok ) {
				return false;
			}
			GameData gameData = res.Data as GameData;
			if ( gameData == null ) {
				return false;
			}

			gs.data = gameData;
			IGameDataService gds = gs.fact.GetInstance<IGameDataService>();
			gds.SaveGameData( gameData, gs.repoFact, gs.settings );

			gds.PreloadContent( gs );

			if ( gs != null ) {
				// ClientCommandService reads this flag to stop sending when no user id is known
				// after data has loaded.
				gs.settings.Add( "EverLoadedData", "True" );
			}

			return true;
		}
	}
}
