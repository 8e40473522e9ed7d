/*
 * Runs from the last card's stored status. If that card has no status the count is 0, because
 * GetRuns does not search earlier cards. Other service types also give 0.
 */
using Domain;
using Domain.CardGame;
using System;
using System.Linq;

namespace Services.Slugger.Stats
{
	public class SluggerRunsCounter : IStatCounter
	{
		public SluggerRunsCounter()
		{
		}
		
		public string GetStatName()
		{
			return ("Runs");
		}
		
		public int GetCount(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs)
		{
			if (game == null || game.Cards == null || game.Cards.Count < 1)
			{
				return 0;
			}

			SluggerCardGameService cgs = igs as SluggerCardGameService;
			if (cgs == null)
			{
				return 0;
			}

			// get info from Card.StatusAfterCard
			return cgs.GetRuns(gs, game, game.Cards[game.Cards.Count - 1]);
		}
	}
}
