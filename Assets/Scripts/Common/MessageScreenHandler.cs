/// <summary>
/// The "Message" screen shows its argument's text in MessageText, or an empty string for null.
/// </summary>
public class MessageScreenHandler : ScreenHandler
{
	public override string GetScreenName()
	{
		return "Message";
	}

	public override void ShowData(object obj=null)
	{
		SetText("MessageText", obj == null ? string.Empty : obj.ToString());
	}
}
