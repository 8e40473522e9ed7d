/// <summary>
/// Created at start-up so that the classes the game reaches only by name are kept in a stripped (AOT) build.
/// </summary>
public class ForceObjectCreation
{
    /// <summary>
    /// The body is empty; only the instance matters.
    /// </summary>
    public ForceObjectCreation()
    {
    }
}
