/*
 * Records one scoring line for a card: a reason, base points, a count, a total and a score type
 * id. TotalPoints is stored as set; nothing here computes it from BasePoints and Count.
 * CardScoreTypeId refers to a CardScoreType.Id, which CardGameData.GetCardScoreType resolves.
 */
using System;

namespace Domain.CardGame
{
    [Serializable]
    public class CardScore
    {
        private string mReason;
        private int mBasePoints;
        private int mCount;
        private int mCardScoreTypeId;

        public CardScore() : base()
        {
        }

        public string Reason
        {
            get { return mReason; }
            set { mReason = value; }
        }

        public int BasePoints
        {
            get { return mBasePoints; }
            set { mBasePoints = value; }
        }

        public int Count
        {
            get { return mCount; }
            set { mCount = value; }
        }

        public int TotalPoints { get; set; }

        public int CardScoreTypeId
        {
            get { return mCardScoreTypeId; }
            set { mCardScoreTypeId = value; }
        }
    }
}
