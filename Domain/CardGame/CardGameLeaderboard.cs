/*
 * Describes one leaderboard as a pairing of a game type and a leaderboard type, with optional
 * advertiser fields. CardGameData.GetLeaderboardByType finds an entry by matching both type ids.
 * The constructor sets the three advertiser strings to empty, so they read as "" rather than null
 * until they are assigned.
 */
using System;

namespace Domain.CardGame
{
    [Serializable]
    public class CardGameLeaderboard
    {
        private int mId;
        private int mCardLeaderboardTypeId;
        private int mCardGameTypeId;
        private string mName;
        private string mAdvertiserId;
        private string mAdvertiserName;
        private string mAdvertisementURL;

        public CardGameLeaderboard() : base()
        {
            AdvertisementURL = "";
            AdvertiserId = "";
            AdvertiserName = "";
        }

        public virtual int Id { get { return mId; } set { mId = value; } }
        public virtual int CardLeaderboardTypeId { get { return mCardLeaderboardTypeId; } set { mCardLeaderboardTypeId = value; } }
        public virtual int CardGameTypeId { get { return mCardGameTypeId; } set { mCardGameTypeId = value; } }
        public virtual string AdvertiserId { get { return mAdvertiserId; } set { mAdvertiserId = value; } }
        public virtual string AdvertiserName { get { return mAdvertiserName; } set { mAdvertiserName = value; } }
        public virtual string AdvertisementURL { get { return mAdvertisementURL; } set { mAdvertisementURL = value ; } }
    }
}
