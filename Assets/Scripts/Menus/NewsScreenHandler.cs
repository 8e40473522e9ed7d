/// <summary>
/// The "News" screen pages through the "NewsText" setting, or gets null when no game data is
/// loaded.
/// </summary>
public class NewsScreenHandler : StringPageScreenHandler
{
    public override string GetScreenName()
    {
        return "News";
    }

    protected override string GetDataString()
    {
        if (BaseBehaviour.gs.data == null) return null;
        return BaseBehaviour.gs.data.GetSetting("NewsText");
    }
}
