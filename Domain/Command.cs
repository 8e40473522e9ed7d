/*
 * Carries a named command with string variables kept as two parallel lists, where Keys[i] pairs
 * with Vals[i]. SetVar is the only method that keeps the two lists in step.
 */
using System;
using System.Collections.Generic;

namespace Domain
{
    /// <summary>
    /// Usefull for Server to Client Commands - has an associated const int.
    /// </summary>
    [Serializable]
    public class Command
    {
        private int mId;
        private object mCallingObj;

        public Command() : base()
        {
            Keys = new List<string>();
            Vals = new List<string>();
        }

        public int Id { get { return mId; } }
        public string Name { get; set; }

        public List<string> Keys { get; set; }
        public List<string> Vals { get; set; }

        public void SetVar(string key, string val)
        {
            if (val == null)
                val = "";
            // A null value is stored as "", but a null or empty key is ignored and nothing is
            // stored.
            if (string.IsNullOrEmpty(key))
                return;
            int idx = Keys.IndexOf(key);
            // An existing key has its value replaced in place, so SetVar("a","1") then
            // SetVar("a","2") leaves one key "a" with "2". If Vals is shorter than Keys, the key
            // is appended again instead.
            if (idx >= 0 && idx < Vals.Count)
            {
                Vals[idx] = val;
                return;
            }
            Keys.Add(key);
            Vals.Add(val);
        }
    }

    /// <summary>
    /// Names a command and a method to call along with the object that calls it; all three are
    /// public fields with no checks.
    /// </summary>
    [Serializable]
    public class CommandInfo
    {
        public object CallingObj;
        public string CommandName = "";
        public string MethodName = "";
    }
}
