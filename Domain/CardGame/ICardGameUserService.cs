/*
 * Declares user account helpers: password hashing, an error string for each email, screen name,
 * password or network id, and local user and network ids.
 */
using Domain;
using Domain.CardGame;

namespace Domain.CardGame {
	public interface ICardGameUserService {
		string LocalUserId { get; set; }
		string LocalNetworkId { set; }
		string GetPasswordHash(GameState gs, string password);
		string EmailError(GameState gs, string email);
		string ScreenNameError(GameState gs, string screenName);
		string PasswordError(GameState gs, string password);
		string NetworkIdError(GameState gs, string networkId);
	}
}
