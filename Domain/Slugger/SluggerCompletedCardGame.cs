using System;

namespace Domain.Slugger
{
    /// <summary>
    /// This is saved for auditting purposes in case we need to rebuild the Leaderboards.  Unless this is needed, it 
    /// can be removed after the information has been sent to the Leaderboard.
    /// </summary>
    [Serializable]
    public class SluggerCompletedCardGame : Domain.CardGame.CompletedCardGame
    {
        private int mBaseHits;
        private int mDoubles;
        private int mTriples;
        private int mGrandSlams;

        public SluggerCompletedCardGame() : base()
        {
        }

        public int Batters { get; set; }
        public int Hits { get; set; }
        /// <summary>
        /// BaseHits, Doubles, Triples and GrandSlams can only be set. Their values stay in private
        /// fields, unlike Batters, Hits, HomeRuns and Runs.
        /// </summary>
        public int BaseHits { set { mBaseHits = value; } }
        public int Doubles { set { mDoubles = value; } }
        public int Triples { set { mTriples = value; } }
        public int HomeRuns { get; set; }
        public int GrandSlams { set { mGrandSlams = value; } }

        public int Runs { get; set; }
    }
}
