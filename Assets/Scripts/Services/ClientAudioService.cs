/*
 * Plays named sound effects by keeping one GameObject with an AudioSource for each sound name, all
 * parented under a scene object called AudioContainer. LoadSound builds and caches these objects
 * on first use. It takes the clip from Resources, at the Url of the game data's file entry for
 * that name or, failing that, at Audio/ plus the name. PlaySound, PreloadAudio and GetAudioObject
 * all go through LoadSound. PlaySound checks the SoundService mute flag before playing, and
 * StopAllAudio stops every cached source that is still playing.
 */
using System.Collections.Generic;
using UnityEngine;
using Services;
using Domain;

public class ClientAudioService : Services.IAudioService
{

    /// <summary>
    /// Maps a sound name to its audio GameObject. It is created lazily by LoadSound, so it is null
    /// until the first lookup.
    /// </summary>
    private Dictionary<string,GameObject> dict;
    public ClientAudioService()
    {
    }

    public bool PlaySound(GameState gs, string name, int times = 1, float volume = 1.0f)
    {
        AudioSource audioSource = LoadSound(gs, name);
        // LoadSound runs before these checks, so the audio object is created and cached even when
        // the sound then does not play.
        if (audioSource == null || gs == null || gs.fact == null) return false;

        SoundService service = gs.fact.GetInstance<SoundService>();

        if (service.GetSoundIsOff(gs)) return false;

        audioSource.volume = volume;
        audioSource.Play();
        return true;
    }

    private AudioSource LoadSound(GameState gs, string name)
    {
        if (dict == null)
        {
            dict = new Dictionary<string, GameObject>();
        }

        if (string.IsNullOrEmpty(name)) return null;
        GameObject obj = null;
        AudioSource audioSource = null;

        // A cached entry that Unity has destroyed compares equal to null, so it falls through and
        // is rebuilt below.
        if (dict.ContainsKey(name))
        {
            obj = dict[name];
        }

        if ( obj == null )
        {
            GameObject container = GameObject.Find("AudioContainer");
            if (container == null)
            {
                container = new GameObject();
                container.name = "AudioContainer";
            }

            // An existing scene object with the same Audio-prefixed name is reused instead of
            // creating a duplicate.
            GameObject found = GameObject.Find("Audio" + name);
            if ( found == null )
            {
                obj = new GameObject();
            }
            else
            {
                obj = found;
            }
            obj.name = "Audio" + name;
            obj.transform.parent = container.transform;

            audioSource = obj.GetComponent<AudioSource>();
            if (audioSource == null)
                audioSource = obj.AddComponent<AudioSource>();

            // For a sound named Click the path is Audio/Click, unless a data file keyed Click has
            // a non-empty Url, which is used instead.
            string url = "Audio/" + name;
            if ( gs != null && gs.data != null )
            {
                DataFile file = gs.data.GetDataFile(name);
                if (file != null)
                {
                    if (!string.IsNullOrEmpty(file.Url))
                    {
                        url = file.Url;
                    }
                }
            }

            AudioClip clip = Resources.Load(url) as AudioClip;
            if (clip != null)
            {
                audioSource.clip = clip;
            }

            dict[name] = obj;
        }

        return obj.GetComponent<AudioSource>();
    }

    public void PreloadAudio(GameState gs)
    {
        if (gs.data == null || gs.data.DataFiles == null) return;
        foreach (DataFile file in gs.data.DataFiles)
        {
            if (file.Url == null) continue;
            // Only data files whose Url contains Audio are preloaded, each looked up by its Key.
            if (file.Url.IndexOf("Audio") >= 0)
            {
                LoadSound(gs, file.Key);
            }
        }
    }


    public object GetAudioObject( GameState gs, string name)
    {
        return LoadSound(gs, name); 
    }

    public void StopAllAudio(GameState gs)
    {
        if (dict == null)
        {
            return;
        }

        foreach ( GameObject obj in dict.Values )
        {
            AudioSource src = obj.GetComponent<AudioSource>();
            if ( src != null && src.clip != null && src.isPlaying)
            {
                src.Stop();
            }
        }
    }
}
