/*
 * Holds the identity of the player making requests: an id, name, email, password, session id, and
 * network name and id. GameState.user keeps the current instance. Each property only stores and
 * returns its value, with no validation or transformation, so a value such as Password stays
 * exactly as it was assigned.
 */
using System;

namespace Domain.CardGame
{
    /// <summary>
    /// This will either be the sport specific name or the configurable values in Settings.
    /// </summary>
    [Serializable]
    public class CardGameUser
    {
        private string mAccountId;
        private string mName;
        private string mEmail;
        private string mPassword;
        private string mDeviceId;
        private string mSessionId;
        private string mNetworkName;
        private string mNetworkId;

        public CardGameUser() : base()
        {
        }

        public virtual string Id { get; set; }
        public virtual string Name { get { return mName; } set { mName = value; } }
        public virtual string Email { get { return mEmail; } set { mEmail = value; } }
        public virtual string Password { get { return mPassword; } set { mPassword = value; } }
        public virtual string SessionId { get { return mSessionId; } set { mSessionId = value; } }
        public virtual string NetworkName { get { return mNetworkName; } set { mNetworkName = value; } }
        public virtual string NetworkId { get { return mNetworkId; } set { mNetworkId = value; } }
    }
}
