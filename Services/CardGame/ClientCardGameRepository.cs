/*
 * Client-side ICardGameRepository implementation that declares only an empty constructor.
 */
using Domain.CardGame;
using Common;

namespace Services.CardGame {
	public class ClientCardGameRepository : ICardGameRepository {
        public ClientCardGameRepository () { 
		}
    }
}
