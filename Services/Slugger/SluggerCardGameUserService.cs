/*
 * Slugger user service with no behavior of its own beyond CardGameUserService; it only adds a
 * public parameterless constructor.
 */
using Domain;
using Domain.CardGame;
using Domain.Slugger;
using Services.CardGame;

namespace Services.Slugger
{
	public class SluggerCardGameUserService : CardGameUserService
	{
		public SluggerCardGameUserService()
		{
		}
	}	// end public class SluggerCardGameUserService : CardGameUserService
}
