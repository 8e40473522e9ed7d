using System;
using System.Collections.Generic;

namespace Domain.CardGame
{
    /// <summary>
    /// These are the parts of the card that are sent by the server.
    /// </summary>
    [Serializable]
    public class CardQuestionSet
    {
        private int mCorrectAnswerId;
        private string mCategory;

        public CardQuestionSet()
        {
            Answers = new List<string>();
        }

        public int CorrectAnswerId
        {
            get { return mCorrectAnswerId; }
            set { mCorrectAnswerId = value; }
        }

        public string Category
        {
            get { return mCategory; }
            set { mCategory = value; }
        }

        /// <summary>
        /// These are the answers the client gets.
        /// </summary>
        public IList<string> Answers { get; set; }
    }
}
