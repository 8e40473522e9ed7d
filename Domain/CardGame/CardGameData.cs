/*
 * Holds the card-game settings on top of GameData: answer timing, card-mask behaviour, question
 * and answer counts, and lists of leaderboards, leaderboard types, game types and score types. The
 * constructor sets the defaults and stamps the current season id. Each of the four lookup methods
 * scans one list in order and returns the first item whose id matches. A lookup returns null when
 * its list is null or nothing matches, so lookups stay null until a caller fills the lists.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace Domain.CardGame
{
    [Serializable]
    public class CardGameData : GameData
    {
        private double mAnswerSeconds;

        public CardGameData() : base()
        {
            CardMaskSpeed = .5f;
            CardMaskAlpha = .5f;

            Leaderboards = new List<CardGameLeaderboard>();
            LeaderboardTypes = new List<CardGameLeaderboardType>();
            GameTypes = new List<CardGameType>();
            CardScoreTypes = new List<CardScoreType>();

            // The season is fixed when the object is built, from the local clock; an instance
            // created late in a quarter keeps that id until SeasonId is set again.
            SeasonId = GetSeasonID();

            //these are loaded by default.
            AnswerSeconds = 20.5;
            ResultSeconds = 5;
            ResultSeconds = 1;

            // These counts are only stored; nothing here checks that a card's Questions or a
            // question's Answers actually hold this many entries.
            QuestionsPerCard = 4;
            AnswersPerQuestion = 4;
        }

        public int SeasonId { get; set; }

        public IList<CardGameLeaderboard> Leaderboards { get; set; }

        public IList<CardGameLeaderboardType> LeaderboardTypes { get; set; }

        public IList<CardGameType> GameTypes { get; set; }

        public IList<CardScoreType> CardScoreTypes { get; set; }

        public double AnswerSeconds
        {
            get { return mAnswerSeconds; }
            set { mAnswerSeconds = value; }
        }

        public double ResultSeconds { get; set; }

        /// <summary>
        /// How many questions per card.  Defaults to 4.  Each question has 4 answers.
        /// </summary>
        public int QuestionsPerCard { get; set; }

        public int AnswersPerQuestion { get; set; }

        /// <summary>
        /// How quickly the player's face is revealed on each card.  Higher numbers make it go faster.
        /// </summary>
        public float CardMaskSpeed { get; set; }

        public float CardMaskAlpha { get; set; }

        /// <summary>
        /// Both ids must match together; if several leaderboards share the same pair, only the
        /// first in list order is ever returned.
        /// </summary>
        public CardGameLeaderboard GetLeaderboardByType(int gameTypeId, int leaderboardTypeId)
        {
            if (Leaderboards == null)
                return null;
            foreach (var e in Leaderboards)
            {
                if (e.CardGameTypeId == gameTypeId && e.CardLeaderboardTypeId == leaderboardTypeId)
                    return e;
            }
            return null;
        }

        public CardGameLeaderboardType GetLeaderboardType(int lbtid)
        {
            if (LeaderboardTypes == null)
                return null;
            foreach (var e in LeaderboardTypes)
            {
                if (e.Id == lbtid)
                    return e;
            }
            return null;
        }

        public CardGameType GetGameType(int gtid)
        {
            if (GameTypes == null)
                return null;

            foreach (var e in GameTypes)
            {
                if (e.Id == gtid)
                    return e;
            }
            return null;
        }

        public CardScoreType GetCardScoreType(int stid)
        {
            if (CardScoreTypes == null)
                return null;

            foreach (var e in CardScoreTypes)
            {
                if (e.Id == stid)
                    return e;
            }
            return null;
        }

        /// <summary>
        /// Starting October 1, 2013, each season is 3 months long... 
        /// AFAIK that's the simplest way to do this...
        /// </summary>
        /// <returns></returns>
        public int GetSeasonID()
        {
            DateTime now = DateTime.Now;
            int sid = 0;
            // DateTime.Month is always 1 to 12, so one branch always runs, and each quarter gets
            // an offset from -2 to 1 that makes consecutive quarters get consecutive ids across a
            // year boundary.
            if (now.Month >= 1 && now.Month <= 3)
                sid = -2;
            else if (now.Month >= 4 && now.Month <= 6)
                sid = -1;
            else if (now.Month >= 7 && now.Month <= 9)
                sid = 0;
            else if (now.Month >= 10 && now.Month <= 12)
                sid = 1;

            // Four ids per year, counted from 2013: with now.Year - 2013 equal to 1, month 11
            // gives 1*4+1 = 5 and month 2 of the next year gives 2*4-2 = 6; years before 2013 give
            // negative ids.
            return (now.Year -2013) * 4 + sid;
        }
    }
}
