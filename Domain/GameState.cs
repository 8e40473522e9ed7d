using System;
using System.Collections.Generic;
using System.Collections;

using Domain.CardGame;


namespace Domain
{
    /// <summary>
    /// Controller - passed around for each state - proceses data on each side.
    /// </summary>
    public class GameState
    {
        System.Random _rand = new System.Random();
        public GameState()
        {
        }

        /// <summary>
        /// Returns 0 up to maxValue minus one. A maxValue of 0 gives 0, and a negative one throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public int NextInt(int maxValue)
        {
            return _rand.Next(maxValue); 
        }

        /// <summary>
        /// Adds a result into the return data - will be dispatched to server or client via Response...
        /// </summary>
        public virtual void Dispatch(string name, object arg1 = null, object arg2 = null, object arg3 = null, object arg4=null, object arg5 = null)
        {
            // The base version acts only on "Log" with a non-null arg1. Every other name is
            // dropped unless a subclass overrides Dispatch.
            if (name == "Log" && arg1 != null)
            {
                Console.WriteLine(arg1.ToString());
            }
        }

        //input into results from Command
        public ResultSet rs;
        public CardGameUser user;               //user all requests are coming from
        public IList<CompletedCardGame> completedGames;
        public IList<UserLeaderboard> leaderboards;
        public SportsCardGame game;
        public SportsCardGame finishedGame;

        //global data
        public GameData data;
        public IObjectFactory fact;
        public IRepositoryFactory repoFact;

        public IGameSettings settings;          //for server

        /// <summary>
        /// Defaults to true, so client-side use has to clear it.
        /// </summary>
        public bool IsServer = true;
    }
}
