/// <summary>
/// The "HowToPlay" screen pages through the "HelpText" setting. With no game data loaded, it gets
/// null instead.
/// </summary>
public class HowToPlayScreenHandler : StringPageScreenHandler
{
    public override string GetScreenName()
    {
        return "HowToPlay";
    }

    protected override string GetDataString()
    {
        if (BaseBehaviour.gs.data == null) return null;
        return BaseBehaviour.gs.data.GetSetting("HelpText");
    }
}
