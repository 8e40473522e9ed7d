/*
 * Slugger's leaderboard service declares only an empty constructor, so all of its behavior is
 * inherited from CardGameLeaderboardService.
 */
using Domain;
using Domain.CardGame;
using Services.CardGame;
using Services.Slugger.Leaderboards;
using Common;


namespace Services.Slugger
{
    public class SluggerCardGameLeaderboardService : CardGameLeaderboardService
    {
        public SluggerCardGameLeaderboardService()
        {
        }
    }
}
