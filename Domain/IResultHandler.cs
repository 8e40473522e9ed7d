namespace Domain
{
    /// <summary>
    /// Used in Spring and .Net - for when there's more than one request 
    /// </summary>
    public interface IResultHandler
    {
        /// <summary>
        /// The bool return reports whether the Result was handled. GetCommandName ties the handler
        /// to one command name.
        /// </summary>
        bool HandleResult(GameState gs, Result r);

        string GetCommandName();
    }
}
