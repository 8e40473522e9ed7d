using System;

namespace Domain
{
    /// <summary>
    /// Values used to set up the UI - read in from XML at intialization.
    /// This stuff doesn't need to be saved, as it won't be changing, but will need to 
    /// be loaded.  Not sure about Categories - could fairly easily be server data too...
    /// </summary>
    [Serializable]
    public class GameValues
    {
        private int mVersion;
        private bool mIsLoaded;
        private bool mIsDebug;

        /// <summary>
        /// GameData's constructor creates one with every field left at its default.
        /// </summary>
        public GameValues() : base()
        {
        }
    }
}
