/*
 * Counts at-bats for a game from the newest stored status. With a service that is not
 * SluggerCardGameService, it falls back to the number of cards.
 */
using Domain;
using Domain.CardGame;
using System.Linq;

namespace Services.Slugger.Stats
{
	public class SluggerAtBatsCounter : IStatCounter
	{
		public SluggerAtBatsCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("AtBats");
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
				// Without the Slugger status format, every card counts as one at-bat.
				return game.Cards.Count;
			}

			// get info from Card.StatusAfterCard
			SluggerGameStatus sgs = cgs.ReadStatusData(gs, game, null);
			if (sgs != null)
			{
				return sgs.AtBats;
			}

			return 0;
		}
	}
}
