using System;

namespace Domain
{
    /// <summary>
    /// This is used for the Command to send return values to be set in the Unity UI.
    /// </summary>
    [Serializable]
    public class KeyValue
    {
        public KeyValue()
        {
        }

        /// <summary>
        /// GameData.AddSetting stores Key lowercased. Val stays a string, whatever it stands for.
        /// </summary>
        public string Key { get; set; }
        public string Val { get; set; }     //value - type should be easily determined by UI
    }
}
