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
            set { mReason = value; }
        }

        public int BasePoints
        {
            set { mBasePoints = value; }
        }

        public int Count
        {
            set { mCount = value; }
        }

        public int TotalPoints { get; set; }

        public int CardScoreTypeId
        {
            set { mCardScoreTypeId = value; }
        }
    }
}
