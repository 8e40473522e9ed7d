/*
 * Describes one game type: its names, a minimum and maximum number of seconds, a score tied to a
 * one-second time reduction, and an innings count. Every member is plain storage with no checks.
 * CardGameData.GetGameType finds a type by Id, and CardGameLeaderboard.CardGameTypeId and
 * SportsCardGame.GameTypeId hold the same id.
 */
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

        public virtual int Id { get { return mId; } set { mId = value; } }
        public virtual string Name { get { return mName; } set { mName = value; } }
        public virtual string ShortName { get { return mShortName; } set { mShortName = value; } }
        public virtual int MinSeconds { get { return mMinSeconds; } set { mMinSeconds = value; } }
        public virtual int MaxSeconds { get { return mMaxSeconds; } set { mMaxSeconds = value; } }
        public virtual int ScoreForOneSecondTimeReduction { get { return mScoreForOneSecondTimeReduction; } set { mScoreForOneSecondTimeReduction = value; } }
        public virtual int GameInnings { get { return mGameInnings; } set { mGameInnings = value; } }
    }
}
