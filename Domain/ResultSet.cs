/*
 * Collects Result items to return in one response, in the order they were added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Domain
{
    /// <summary>
    /// Gets returned from the server...sent back down....
    /// </summary>
    [Serializable]
    public class ResultSet
    {
        public ResultSet()
        {
            Results = new List<Result>();
        }

        public IList<Result> Results { get; set; }

        public void AddResult(Result res)
        {
            // Null results are dropped, and a Results list set to null is recreated, so adding
            // always works after deserialization or reassignment.
            if (res == null)
                return;
            if (Results == null)
                Results = new List<Result>();
            Results.Add(res);
        }
    }
}
