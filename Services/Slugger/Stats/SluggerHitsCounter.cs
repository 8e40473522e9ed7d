/*
 * Hit count of all types, read from the newest stored status through ReadStatusData. Gives 0 when
 * the game has no card list or the service is of another type.
 */
using Domain;
using Domain.CardGame;
using System.Linq;

namespace Services.Slugger.Stats
{
	public class SluggerHitsCounter : IStatCounter
	{
		public SluggerHitsCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("Hits");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			if (game == null || game.Cards == null)
			{
				return 0;
			}

			SluggerCardGameService cgs = igs as SluggerCardGameService;
			if (cgs == null)
			{
				return 0;
			}

			// get info from Card.StatusAfterCard
			SluggerGameStatus sgs = cgs.ReadStatusData(gs, game, null);
			if (sgs == null)
			{
				return 0;
			}

			return sgs.Hits;
		}
	}
}
