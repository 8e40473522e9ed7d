/*
 * Closes the topmost screen through the screen service on click.
 */
using UnityEngine;
using Domain;

public class CloseButtonHandler : BaseBehaviour {
	public void OnClick() {
        if (gs.fact == null) {
            return;
        }
        var ss = gs.fact.GetInstance<IScreenService>();
        ss.RemoveTopScreen(gs, false);
	}
}
