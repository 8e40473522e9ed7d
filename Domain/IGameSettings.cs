/*
 * Contract for a string key-value settings store with add, find and clear.
 */
namespace Domain
{
    public interface IGameSettings
    {
        void Add(string key, string val);
        string Find(string key);
        void Clear();
    }
}
