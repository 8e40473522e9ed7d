/*
 * Carries one outcome: a name, a success flag, a payload and a message.
 */
using System;
using System.Security.Cryptography;

namespace Domain
{
    [Serializable]
    public class Result
    {
        private int mId;

        public Result(string s = null)
        {
            // Any non-empty text marks the result as an error with the name "OnError", while Ok
            // keeps its default of false; the text is stored in Msg either way.
            if (!string.IsNullOrEmpty(s))
                Name = "OnError";
            Msg = s;
        }

        public int Id { get { return mId; } }
        public string Name { get; set; }
        public bool Ok { get; set; }
        public object Data { get; set; }

        /// <summary>
        /// For when returning string message from Command or Error
        /// </summary>
        public string Msg { get; set; }
    }
}
