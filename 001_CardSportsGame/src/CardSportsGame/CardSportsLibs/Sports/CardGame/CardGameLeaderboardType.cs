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

        public virtual int Id { get { return mId; } }

        public virtual string Name { get { return mName; } }

        public virtual bool IsSeasonal { get { return mIsSeasonal; } }

        public virtual bool IsPerGameType { get { return mIsPerGameType; } }
    }
}
