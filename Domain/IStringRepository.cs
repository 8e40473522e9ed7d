namespace Domain
{
    /// <summary>
    /// Represents object stored in database/file system
    /// </summary>
    public interface IStringRepository
    {
        /// <summary>
        /// Stores plain strings by key. Save takes the key first, then the value.
        /// </summary>
        string Load(string id);
        void Save(string key, string val);
        void Delete(string id);
    }
}
