/*
 * On click, opens the LeaveApp screen with the "NewsPage" setting as the address to show.
 */
using Domain;

public class NewsButtonHandler : BaseBehaviour
{
	public void OnClick()
	{
		if (gs.fact == null || gs.data == null) {
			return;
		}
		IScreenService ss = gs.fact.GetInstance<IScreenService>();
		ss.ShowScreen(gs, "LeaveApp", false, gs.data.GetSetting("NewsPage"));
	}
}
