using System;

namespace Domain.CardGame
{
    /// <summary>
    /// These are fixed in database, their primary id and point value are taken from there.
    /// Not sent from the client.
    /// </summary>
    [Serializable]
    public class CardScoreType
    {
        private int mId;
        private int mPoints;
        private string mName;

        public CardScoreType() : base()
        {
        }

        public virtual int Id
        {
            get { return mId; }
            set { mId = value; }
        }

        public virtual int Points
        {
            get { return mPoints; }
            set { mPoints = value; }
        }
    }
}
