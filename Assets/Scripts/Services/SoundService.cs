/*
 * Stores the mute setting under SoundIsOffKey in the local string repository and reads it back.
 */
using System;
using Domain;

public class SoundService
{
    public const string SoundIsOffKey = "SoundIsOff";

    public SoundService()
	{
	}

    public void ToggleSound(GameState gs)
    {
        if (gs == null) return;
        // Flips the stored flag, then dispatches ShowSoundButton so the button can reflect the new
        // state.
        SetSoundIsOff(gs, !GetSoundIsOff(gs));
        gs.Dispatch("ShowSoundButton");
    }

    public void SetSoundIsOff(GameState gs, bool val)
    {
        Common.LocalRepositoryFactory fact = gs.repoFact as Common.LocalRepositoryFactory;
        if (fact == null) return;
        
        IStringRepository rep = fact.GetStringRepository();
        // bool.ToString stores True or False, which GetSoundIsOff reads back case-insensitively.
        rep.Save(SoundIsOffKey, val.ToString());
        // Muting also stops every sound currently playing through the audio service.
        if (val)
        {
            Services.IAudioService service = gs.fact.GetInstance<Services.IAudioService>();
            service.StopAllAudio(gs);
        }
    }

    public bool GetSoundIsOff(GameState gs)
    {
        Common.LocalRepositoryFactory fact = gs.repoFact as Common.LocalRepositoryFactory;
        // Without a local repository, sound counts as off.
        if (fact == null) return true;

        IStringRepository rep = fact.GetStringRepository();
        string str = rep.Load(SoundIsOffKey);
        if (str != null && str.ToLower() == "true")
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
