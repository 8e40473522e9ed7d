/*
 * Double count for a game, taken from GetResultCount with this stat name; the Slugger service
 * reads it from the newest stored status.
 */
using Domain;
using Domain.CardGame;
using System;
using System.Linq;

namespace Services.Slugger.Stats
{
	public class SluggerDoublesCounter : IStatCounter
	{
		public SluggerDoublesCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("Double");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			// get info from Card.StatusAfterCard
			return igs.GetResultCount(gs, game, GetStatName());
		}
	}
}
