namespace Domain
{
    /// <summary>
    /// Returns By Type.
    /// </summary>
    public interface IRepositoryFactory
    {
        /// <summary>
        /// The repository is chosen by the element type T. GameState holds one as repoFact.
        /// </summary>
        IRepository<T> Find<T>();
    }
}
