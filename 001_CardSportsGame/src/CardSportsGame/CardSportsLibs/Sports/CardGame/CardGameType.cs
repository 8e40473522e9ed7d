using System;

namespace Domain.CardGame
{
    [Serializable]
    public class CardGameType
    {
        private int mId;
        private string mName;
        private string mShortName;
        private int mMinSeconds;
        private int mMaxSeconds;
        private int mScoreForOneSecondTimeReduction;
        private int mGameInnings;

        public CardGameType() : base()
        {
        }

        public virtual int Id { get { return mId; } }
        public virtual string Name { get { return mName; } }
        public virtual string ShortName { get { return mShortName; } }
        public virtual int MinSeconds { get { return mMinSeconds; } }
        public virtual int MaxSeconds { get { return mMaxSeconds; } }
        public virtual int ScoreForOneSecondTimeReduction { get { return mScoreForOneSecondTimeReduction; } }
        public virtual int GameInnings { get { return mGameInnings; } }
    }
}
