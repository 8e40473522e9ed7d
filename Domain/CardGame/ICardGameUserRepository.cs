/*
 * Declares disposable user lookups: email and name existence checks, and news text.
 */
using System;

using Domain;
using Domain.CardGame;

namespace Domain.CardGame
{
	public interface ICardGameUserRepository : IDisposable {
		bool EmailExists(string email);
		bool NameExists(string name);
		string GetNews();
	}
}
