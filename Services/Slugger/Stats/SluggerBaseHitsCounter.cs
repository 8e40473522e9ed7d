/*
 * Single-base hit count for a game, taken from GetResultCount with this stat name; the Slugger
 * service reads it from the newest stored status.
 */
using Domain;
using Domain.CardGame;
using System.Linq;

namespace Services.Slugger.Stats
{
	public class SluggerBaseHitsCounter : IStatCounter
	{
		public SluggerBaseHitsCounter()
		{
		}
		
		
		
		public string GetStatName()
		{
			return ("BaseHit");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			// get info from Card.StatusAfterCard
			return igs.GetResultCount(gs, game, GetStatName());
		}
	}
}
