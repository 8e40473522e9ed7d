using System;
using System.Collections.Generic;

namespace Domain
{
    /// <summary>
    /// Player account info data that needs to be preloaded when the screens are created.
    /// This is meant to be sent From the Server but then is reloaded.
    /// </summary>
    [Serializable]
    public class GameData : IBackupFile, IStringId
    {
        private DateTime mLastUpdate;
        private int mVersion;
        private int mStartMoney;
        private int mStartTokens;
        private int mDailyLoginMaxMoney;
        private int mDailyLoginMaxDays;
        private int mPvELossCoinReward;
        private int mPvEWinCoinReward;
        private int mPvPLossCoinReward;
        private int mPvPWinCoinReward;
        private GameValues mValues;
        private string mAppStoreURL;

        public string Id { get; set; }

        /// <summary>
        /// The defaults below apply until loaded data replaces them. The lists are created so a
        /// fresh instance can be filled without a null check.
        /// </summary>
        public GameData() : base()
        {
            DataFiles = new List<DataFile>();

            Values = new GameValues();
            ServerSettings = new List<KeyValue>();

            //for awhile - difference between max money and max tokens - was ingame - configurable
            DailyLoginMaxMoney = 250;
            DailyLoginMaxDays = 10;

            StartMoney = 100;
            StartTokens = 0;

            PvELossCoinReward = 5;
            PvEWinCoinReward = 5;
            PvPLossCoinReward = 100;
            PvPWinCoinReward = 200;

            AppStoreURL = "http://www.apple.com/itunes/charts/";
        }

        /// <summary>
        /// Starting Coin/Tokens in game - Used to prevent some types of Hax - can certainly be overwritten later and load
        /// any more to start if they lose them.
        /// </summary>
        public int StartMoney { set { mStartMoney = value; } }
        public int StartTokens { set { mStartTokens = value; } }

        public int DailyLoginMaxMoney { set { mDailyLoginMaxMoney = value; } }
        public int DailyLoginMaxDays { set { mDailyLoginMaxDays = value; } }


        public int PvELossCoinReward { set { mPvELossCoinReward = value; } }
        public int PvEWinCoinReward { set { mPvEWinCoinReward = value; } }
        public int PvPLossCoinReward { set { mPvPLossCoinReward = value; } }
        public int PvPWinCoinReward { set { mPvPWinCoinReward = value; } }

        public GameValues Values { set { mValues = value; } }


        public IList<DataFile> DataFiles { get; set; }

        public string AppStoreURL { set { mAppStoreURL = value; } }

        //these can be overwitten if game requires to have more info, the app store needs this one to view the Chart, even though
        // the only reason for needing this separately is Version...
        public IList<KeyValue> ServerSettings { get; set; }

        /// Utility functions
        public DataFile GetDataFile(string key)
        {
            // Returns null for an empty key, a null list or no match. Keys compare exactly, case
            // included, and the first match wins.
            if (string.IsNullOrEmpty(key) || DataFiles == null)
                return null;

            for (int n = 0; n < DataFiles.Count; n++)
            {
                if (DataFiles[n].Key == key)
                    return DataFiles[n];
            }
            return null;
        }

        public void SetupCurrencies(IGameSettings settings, bool addAutomaticScores = false)
        {
        }


        /// <summary>
        /// The base version does nothing; a subclass overrides it to drop its own data.
        /// </summary>
        public virtual void RemoveInactiveData()
        {
            //mainly used to remove any Versions of Achievements, see Game version
        }


        public void AddSetting(string key, string val)
        {
            if (string.IsNullOrEmpty(key))
                return;
            // ServerSettings has a public setter, so it may be null here.
            if (ServerSettings == null)
                ServerSettings = new List<KeyValue>();

            // Keys are stored lowercased and compared lowercased, so "Music" and "MUSIC" reach the
            // same entry.
            key = key.ToLower();
            // An empty or null value removes the first matching entry. If none matches, it falls
            // through and stores a new entry holding that empty value.
            if (string.IsNullOrEmpty(val))
            {
                //remove
                foreach (KeyValue kv in ServerSettings)
                {
                    if (kv.Key != null && kv.Key.ToLower() == key)
                    {
                        // Returning right after Remove stops the enumeration; going on after the
                        // list changed would throw InvalidOperationException.
                        ServerSettings.Remove(kv);
                        return;
                    }
                }
            }

            {
                KeyValue found = null;
                foreach (KeyValue kv in ServerSettings)
                {
                    if (kv.Key != null && kv.Key.ToLower() == key)
                    {
                        found = kv;
                        break;
                    }
                }

                if (found == null)
                {
                    found = new KeyValue();
                    found.Key = key;
                    ServerSettings.Add(found);
                }
                // An existing entry keeps its place in the list and is updated in place.
                found.Val = val;
            }
        }


        public string GetSetting(string key)
        {
            // Returns "" for a null list, an empty key or no match. A stored null value comes back
            // as null.
            if (ServerSettings == null || string.IsNullOrEmpty(key))
                return "";

            key = key.ToLower();
            foreach (KeyValue kv in ServerSettings)
            {
                if (kv.Key != null && kv.Key.ToLower() == key)
                    return kv.Val;
            }
            return "";
        }
    }
}
