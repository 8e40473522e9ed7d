using System;

namespace Domain
{
    /// <summary>
    /// This is just used to link a key to a url.  Actual content is downloaded 
    /// form the URL.
    /// </summary>
    [Serializable]
    public class DataFile
    {
        private int mId;
        private string mName;

        public DataFile() : base()
        {
        }
        public int Id { set { mId = value; } }

        // usually name of game file
        public string Key { get; set; }
        /// <summary>
        /// GameData.GetDataFile matches Key exactly, case included; the content itself is fetched
        /// from Url.
        /// </summary>
        public string Url { get; set; }
    }
}
