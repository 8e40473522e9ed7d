/*
 * Sums the points on every card. Scoring moves the running total onto a single card and zeroes the
 * rest, so the sum equals that total.
 */
using Domain;
using Domain.CardGame;

namespace Services.Slugger.Stats
{
	public class SluggerPointsCounter : IStatCounter
	{
		public SluggerPointsCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("Points");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			if (game == null || game.Cards == null)
			{
				return 0;
			}
			
			// Sum of individual card points
			int res = 0;
			foreach (Card card in game.Cards)
			{
				res += card.Points;
			}
			
			return res;
		}
	}
}
