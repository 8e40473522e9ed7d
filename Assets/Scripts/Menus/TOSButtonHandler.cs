using Domain;

public class TOSButtonHandler : BaseBehaviour
{
    public void OnClick()
    {
        if (BaseBehaviour.gs.fact == null || BaseBehaviour.gs.data == null) return;

        var service = BaseBehaviour.gs.fact.GetInstance<IScreenService>();

        bool useInApp = false;
#if UNITY_IPHONE
        useInApp = true;
#endif
        if (useInApp)
        {
            service.ShowScreen(BaseBehaviour.gs, "ContestRules", false);
        }
        else
        {
            service.ShowScreen(BaseBehaviour.gs, "LeaveApp", false, BaseBehaviour.gs.data.GetSetting("TOSPage"));
        }
    }
}
