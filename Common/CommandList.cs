/*
 * Keeps the command names shared by the client and the server. Each constant's text is the same as
 * its name, so the name sent by CommandUtils is readable on both sides.
 */
namespace Common
{
    /// <summary>
    /// Names of the commands sent between the client and the server; a result carries the name of its command.
    /// </summary>
    public static class CommandList
    {
        public const string Login = "Login";
        public const string SignUp = "SignUp";
        public const string ForgotPassword = "ForgotPassword";
        public const string LoadGameData = "LoadGameData";
        public const string LoadGame = "LoadGame";
        public const string LoadMyCompletedGamesData = "LoadMyCompletedGamesData";
        public const string LoadMyLeaderboardData = "LoadMyLeaderboardData";
        /// <summary>
        /// LeaderboardSubcategoryHandler sends this. Its result is dispatched as
        /// OnLoadLeaderboards, which repaints the board list.
        /// </summary>
        public const string LoadGlobalLeaderboardData = "LoadGlobalLeaderboardData";
        /// <summary>
        /// NewGameButtonHandler sends this with the "gametype" var set to the chosen type's Id.
        /// </summary>
        public const string StartCardGame = "StartCardGame";
        public const string GetNextCard = "GetNextCard";
        public const string AnswerCard = "AnswerCard";
        public const string SetCardStartTime = "SetCardStartTime";
        public const string RemoveBadCard = "RemoveBadCard";
        public const string AddCompletedCardGame = "AddCompletedCardGame";
        public const string ChallengeFriend = "ChallengeFriend";
        public const string ClientError = "ClientError";
        public const string SendInternalMessage = "SendInternalMessage";
        public const string ShowMessage = "ShowMessage";
        public const string OnError = "OnError";
    }
}
