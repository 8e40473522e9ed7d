using System;

namespace Domain.CardGame
{
    /// <summary>
    /// This represents data coming from a CardGameLeaderboard (which is all the parameters of
    /// the leaderboard, not the results).  
    /// 
    /// These can be cached and ALSO must be created as part
    /// of the leaderboard ... this might need to be send to a file and 
    /// process once a day or something...
    /// </summary>
    [Serializable]
    public class UserLeaderboard
    {
        private string mId;
        private string mUserId;

        public UserLeaderboard() : base()
        {
        }

        /// <summary>
        /// Built by the leaderboard service as user id + "x" + leaderboard id + "y" + season, e.g.
        /// "u1x3y5". Loading by user id relies on that prefix.
        /// </summary>
        public string Id { get { return mId; } set { mId = value; } }

        /// <summary>
        /// Should be one of cardGameTypeId, accountId or group type/cardGame type...
        /// 
        /// Good to keep userId separate from accountId, and have
        /// more than one userId associated with the same accountId.
        /// </summary>
        public string UserId { set { mUserId = value; } }

        public string UserName  { get; set; }

        public int LeaderboardId { get; set; }

        public int SeasonId { get; set; }

        /// <summary>
        /// How to interperet Score:
        /// 
        /// GamesPlayed * ScorePerGameControlCardValue (CardGameLeaderboard, bCalculateWithPoints)
        /// +
        /// Val1 * ScorePerVal1ControlCardValue (bCalculate1st) +
        /// Val2 * ScorePerVal2ControlCardValue (bCalculate2nd)
        /// 
        /// or offline can  calculate point value from Val1 * SOMETHING + Val2 * SOMETHING ELSE
        /// </summary>
        public int GamesPlayed { get; set; }

        public int Val1 { get; set; }

        public int Val2 { get; set; }

        /// <summary>
        /// Double, compared with older scores to detect new bests.
        /// </summary>
        public double Score { get; set; }
    }
}
