/*
 * Represents one player's game as its owner, game type, an over flag and an ordered list of cards.
 * GetScore totals the cards' points and GetCardById finds a card by id.
 */
using System;
using System.Collections.Generic;

namespace Domain.CardGame
{
    /// <summary>
    /// Top level object representing player cards.  This is the only thing serialized
    /// client <-> Server.
    /// </summary>
    [Serializable]
    public class SportsCardGame
    {
        private string mId;
        private string mUserId;
        private int mGameTypeId;
        private DateTime mStartTime;
        private DateTime mEndTime;

        public SportsCardGame() : base()
        {
            Cards = new List<Card>();
        }

        public string Id { get { return mId; } set { mId = value; } }
        public string UserId { get { return mUserId; } set { mUserId = value; } }
        public int GameTypeId { get { return mGameTypeId; } set { mGameTypeId = value; } }

        public bool GameIsOver { get; set; }
        
        public IList<Card> Cards { get; set; }


        /// <summary>
        /// Gets the game's score.  Used for Leaderboards.
        /// </summary>
        /// <returns></returns>
        public int GetScore()
        {
            // A null card list scores 0, the same as an empty one.
            if (Cards == null)
                return 0;

            int score = 0;
            foreach (Card card in Cards)
            {
                // Cards worth 10, 0 and 25 give 35; the sum is unchecked int arithmetic, so a very
                // large total would wrap rather than throw.
                score += card.Points;
            }
            return score;
        }

        public Card GetCardById(string id)
        {
            if (Cards == null)
                return null;
            foreach (Card card in this.Cards)
            {
                // Uses ordinal string equality and returns the first match, so duplicate card ids
                // hide later cards; a null id matches a card whose Id is also null.
                if (card.Id == id)
                    return card;
            }
            return null;
        }
    }
}
