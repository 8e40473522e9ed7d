/*
 * Opens the LeaveApp screen with the ForumsPage setting; unlike the similar buttons it has no
 * CanLeaveGame check.
 */
using UnityEngine;
using Services;
using Domain;

public class ForumsButtonHandler : BaseBehaviour {
    public void OnClick() {
        if (gs.fact == null || gs.data == null) {
            return;
        }

        var ss = gs.fact.GetInstance<IScreenService>();
        ss.ShowScreen(gs, "LeaveApp", false, gs.data.GetSetting("ForumsPage"));
    }
}
