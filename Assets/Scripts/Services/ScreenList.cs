/// <summary>
/// The names of the screens that the generators build (SluggerGenUIList) and the UI that is not a screen;
/// ScreenService reads these constants to find the screens.
/// </summary>
public class ScreenList
{
    /// <summary>
    /// The values must match the keys in SluggerGenUIList.GetGenList and the literal names passed
    /// to ShowScreen, such as "Loading" and "Message"; changing one value here alone breaks the
    /// lookup.
    /// </summary>
    public const string Scoreboard = "Scoreboard";
    public const string Points = "Points";
    public const string TopBar = "TopBar";
    public const string CardQuestions = "CardQuestions";
    public const string ChallengeFriend = "ChallengeFriend";
    public const string Login = "Login";
    public const string SignUp = "SignUp";
    public const string ContestRules = "ContestRules";
    public const string CompletedGames = "CompletedGames";
    public const string LeaderboardCategories = "LeaderboardCategories";
    public const string LeaderboardSubcategories = "LeaderboardSubcategories";
    public const string LeaderboardList = "LeaderboardList";
    public const string OverlayAd = "OverlayAd";
    public const string Loading = "Loading";
    public const string NewGame = "NewGame";
    public const string Help = "Help";
    public const string HowToPlay = "HowToPlay";
    public const string MainMenu = "MainMenu";
    public const string Message = "Message";
    public const string ContinueGame = "ContinueGame";
    public const string ForgotPassword = "ForgotPassword";
    public const string LeaveApp = "LeaveApp";
    public const string SecondaryMenu = "SecondaryMenu";
    public const string News = "News";
}
