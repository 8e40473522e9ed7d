/*
 * Checks sign-up input and returns an error message, or an empty string when the value passes.
 * Network id, nickname and password checks are length rules, while email gets a shape check on the
 * positions of the @ and the last dot. On a server, email and nickname are also looked up in the
 * user repository for duplicates, and the repository is disposed after each lookup. Passwords are
 * hashed with MD5 over the password wrapped between two fixed salts.
 */
using System;
using Common;
using Domain;
using Domain.CardGame;

namespace Services.CardGame {
	public class CardGameUserService : ICardGameUserService {
		private string localNetworkId;
		private string PwdSalt1 = "PWD_SALT_1_PLACEHOLDER";
		private string PwdSalt2 = "PWD_SALT_2_PLACEHOLDER";

		public CardGameUserService() {
			this.LocalUserId = "LocalUserIdent2";
			this.LocalNetworkId = "LocalNetworkIdent2";
		}

		public string LocalUserId { get; set; }

		public string LocalNetworkId { set { this.localNetworkId = value; } }

		public virtual string NetworkIdError(GameState gs, string networkId) {
			if (string.IsNullOrEmpty(networkId)) {
				return "Network Id is blank";
			}
			if (networkId.Length < 6) {
				return "Network Id must have at least 6 characters.";
			}
			return "";
		}

		public virtual string EmailError(GameState gs, string email) {
			if (gs == null) {
				return "Bad internal data";
			}
			if (string.IsNullOrEmpty(email)) {
				return "Email cannot be blank";
			}
			int index1 = email.IndexOf("@");
			int index2 = email.LastIndexOf(".");
			if (index1 < 1 || index2 < 2 || index1 >= index2 || index2 < index1 + 2 || index2 >= email.Length - 2) {
				return "This doesn't look like a valid email.";
			}
            // Lowercased only for the duplicate lookup; the nickname lookup below keeps its case.
            email = email.ToLower();
			if (gs.IsServer) { // only a server will have a repository
				using (ICardGameUserRepository rep = GetUserRepository(gs)) {
					if (rep == null) {
						return "Internal DB error";
					}
					if (rep.EmailExists(email)) {
						return "Email already in use";
					}
				}
			}
			return "";
		}

		public virtual string ScreenNameError(GameState gs, string nickname) {
			if (gs == null) {
				return "Bad internal data";
			}
			if (string.IsNullOrEmpty(nickname)) {
				return "Nickname cannot be blank";
			}
			if (nickname.Length < 3) {
				return "Nickname must be at least 3 letters";
			}

			if (gs.IsServer) { // only server has repository
				using (ICardGameUserRepository rep = GetUserRepository(gs)) {
					if (rep == null) {
						return "Internal DB error";
					}
					if (rep.NameExists(nickname)) {
						return "Name already in use";
					}
				}
			}
			return "";
		}

        public ICardGameUserRepository GetUserRepository(GameState gs) {
            // Yields null when the repository found is not an ICardGameUserRepository, which
            // callers report as an internal DB error.
            return gs.repoFact.Find<CardGameUser>() as ICardGameUserRepository;
        }

		public virtual string PasswordError(GameState gs, string password) {
			if (gs == null) {
				return "Bad internal data";
			}
			if (string.IsNullOrEmpty(password)) {
				return "Password cannot be blank";
			}
			int minLength = 6;
			if (password.Length < minLength) {
				return "Password must be at least " + minLength + " characters long";
			}
			return "";
		}

		public string GetPasswordHash(GameState gs, string password) {
			// A blank password maps to an empty string rather than to a salted hash.
			if (string.IsNullOrEmpty(password)) {
				return "";
			}
			return HashUtils.GetMD5Hash(PwdSalt1 + password + PwdSalt2);
		}
	}
}
