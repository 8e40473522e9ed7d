/*
 * Describes a kind of leaderboard by id and name, with two flags marking it seasonal or per game
 * type. CardGameData.GetLeaderboardType finds it by Id.
 */
using System;

namespace Domain.CardGame
{
    [Serializable]
    public class CardGameLeaderboardType
    {
        private int mId;
        private string mName;
        private bool mIsSeasonal;
        private bool mIsPerGameType;

        public CardGameLeaderboardType() : base()
        {
        }

        public virtual int Id { get { return mId; } set { mId = value; } }

        public virtual string Name { get { return mName; } set { mName = value; } }

        public virtual bool IsSeasonal { get { return mIsSeasonal; } set { mIsSeasonal = value; } }

        public virtual bool IsPerGameType { get { return mIsPerGameType; } set { mIsPerGameType = value; } }
    }
}
