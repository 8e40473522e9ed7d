/*
 * On click, removes every shown screen through the screen service, if a factory exists.
 */
using Domain;

public class MainMenuCloseHandler : BaseBehaviour {
	public void OnClick() {
        if (gs.fact == null) {
            return;
        }
        var ss = gs.fact.GetInstance<IScreenService>();
        ss.RemoveAllScreens(gs, false);
	}
}
