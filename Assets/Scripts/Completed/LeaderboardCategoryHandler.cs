using Domain;
using Domain.CardGame;

/// <summary>
/// Shows the leader boards of the game type whose ShortName is the button's name less "Button".
/// </summary>
public class LeaderboardCategoryHandler : BaseBehaviour {
    public void OnClick() {
        var data = gs.data as CardGameData;
        if (gs.fact == null || data == null || data.GameTypes == null) {
            return;
        }

        // A button named "XButton" selects the game type whose ShortName is "X". Replace removes
        // every "Button" in the name, not only a trailing one.
        var shortName = name.Replace("Button", string.Empty);
        foreach (var gameType in data.GameTypes) {
            if (gameType.ShortName == shortName) {
                var ss = gs.fact.GetInstance<IScreenService>();
                ss.ShowScreen(gs, "LeaderboardSubcategories", false, gameType);
                // Only the first matching game type opens. With no match, nothing happens.
                return;
            }
        }
    }
}
