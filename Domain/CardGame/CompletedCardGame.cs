using System;

namespace Domain.CardGame
{
    /// <summary>
    /// This is used to store whether a game has been successfully completed.
    /// There should be at most one per game, which is removed once the associated
    /// Leaderboard items have been successfully created.  So the accounting records from
    /// this match and update the Leaderboard record.
    /// </summary>
    [Serializable]
    public class CompletedCardGame
    {
        private string mId;
        private string mUserId;
        private string mLeaderboardId;

        public CompletedCardGame() : base()
        {
        }

        public virtual string Id { get { return mId; } set { mId = value; } }
        public virtual int GameTypeId { get; set; }
        public virtual string UserId { get { return mUserId; } set { mUserId = value; } }
        public virtual int Points { get; set; }
        public virtual DateTime FinishDate { get; set; }
    }
}
