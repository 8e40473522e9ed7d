/*
 * Empty service class with only a default constructor and no state.
 */
using Domain;
 

namespace Services
{
	public class GameStateService
	{
		public GameStateService ()
		{
		}
	}
}
