/*
 * Opens the configured stats page through the LeaveApp screen, doing nothing if the factory or
 * game data is missing.
 */
using Domain;

public class StatsButtonHandler : BaseBehaviour
{
    public void OnClick()
    {
        if (BaseBehaviour.gs.fact == null || BaseBehaviour.gs.data == null) return;

        var service = BaseBehaviour.gs.fact.GetInstance<IScreenService>();
        service.ShowScreen(BaseBehaviour.gs, "LeaveApp", false, BaseBehaviour.gs.data.GetSetting("StatsPage"));
    }
}
