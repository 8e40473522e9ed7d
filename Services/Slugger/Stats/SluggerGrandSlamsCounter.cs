/*
 * Counts grand slams by checking each card from the second onward with IsGrandSlamAtPosition, so
 * only cards still in the list count. A service that is not SluggerCardGameService gives 0.
 */
using Domain;
using Domain.CardGame;
using Domain.Slugger;

namespace Services.Slugger.Stats
{
	public class SluggerGrandSlamsCounter : IStatCounter
	{
		public SluggerGrandSlamsCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("GrandSlams");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			if (game == null || game.Cards == null)
			{
				return 0;
			}

			int cnt = 0;

			SluggerCardGameService cgs = igs as SluggerCardGameService;
			if (cgs == null)
			{
				return 0;
			}

			for (int j = 1; j < game.Cards.Count; j++)
			{
				if (cgs.IsGrandSlamAtPosition(gs, game, j))
				{
					cnt++;
				}
			}

			return cnt;
		}
	}
}
