/*
 * Challenge service class whose only member is an empty constructor.
 */
using Common;
using Domain;

namespace Services {
	public class ChallengeService { 
		public ChallengeService () {
		}
	}
}
