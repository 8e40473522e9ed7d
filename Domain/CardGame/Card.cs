using System;
using System.Collections.Generic;

namespace Domain.CardGame
{
    /// <summary>
    /// A 'Card' in the game.  
    /// </summary>
    [Serializable]
    public class Card
    {
        private string mCardId;
        private string mName;
        private string mYear;
        private string mTeam;
        private string mImageMasked;
        private string mImageUnmasked;
        private string mImageHolster;

        public Card()
        {
            // Questions starts empty, not null, unless a caller sets it.
            Questions = new List<CardQuestionSet>();
            // DateTime.MinValue marks a time not yet set.
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
        }

        public string Id { get; set; }


        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public string Year
        {
            get { return mYear; }
            set { mYear = value; }
        }

        public string ImageMasked
        {
            get { return mImageMasked; }
            set { mImageMasked = value; }
        }

        public string ImageUnmasked
        {
            get { return mImageUnmasked; }
            set { mImageUnmasked = value; }
        }

        public string ImageHolster
        {
            get { return mImageHolster; }
            set { mImageHolster = value; }
        }

        /// <summary>
        /// Time in seconds for the answers.  Calculated in seconds.  Additional time will be
        /// taken from the player's score.
        /// </summary>
        public int TimeLeft { get; set; }

        /// <summary>
        /// Whether the card was wrong, right, or with time limit.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// 'stable', 'levelup', 'leveldown'
        /// </summary>
        public string StatusAfterCard { get; set; }

        /// <summary>
        /// How many points this card is worth.  'Points' is in terms of Game Type.
        /// </summary>
        public int Points { get; set; }

        /// <summary>
        /// a set of questions with 4 answers each.
        /// </summary>
        public IList<CardQuestionSet> Questions { get; set; }

        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
