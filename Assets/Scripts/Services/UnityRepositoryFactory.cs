/*
 * Builds a client repository factory whose string store is PlayerPrefs, so LocalRepository objects
 * and settings such as "KeepLoggedIn" persist across launches.
 */
using Common;
using Domain;
using UnityEngine;

/// <summary>
/// The client's repositories: LocalRepositoryFactory keeping its strings in PlayerPrefs, so they last between starts.
/// </summary>
public class UnityRepositoryFactory : LocalRepositoryFactory
{
    public UnityRepositoryFactory() : base(new PlayerPrefsStringRepository())
    {
    }
}

public class PlayerPrefsStringRepository : IStringRepository
{
    public string Load(string id)
    {
        // A missing key gives null, as MemoryStringRepository does, so LocalRepository sees an
        // empty store.
        if (string.IsNullOrEmpty(id) || !PlayerPrefs.HasKey(id)) return null;
        return PlayerPrefs.GetString(id);
    }

    public void Save(string key, string val)
    {
        if (string.IsNullOrEmpty(key)) return;
        // PlayerPrefs.Save writes to disk straight away, so a crash does not lose the value.
        PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
    }

    public void Delete(string id)
    {
        if (string.IsNullOrEmpty(id)) return;
        PlayerPrefs.DeleteKey(id);
        PlayerPrefs.Save();
    }
}
