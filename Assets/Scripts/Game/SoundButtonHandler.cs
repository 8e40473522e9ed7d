/*
 * Toggles sound through the sound service on click, only when the factory exists and a user is
 * set.
 */
using UnityEngine;

using Services;

public class SoundButtonHandler : BaseBehaviour
{
    void OnClick()
    {
        if (BaseBehaviour.gs.fact == null || BaseBehaviour.gs.user == null) return;
        var soundService = BaseBehaviour.gs.fact.GetInstance<SoundService>();
        soundService.ToggleSound(BaseBehaviour.gs);
    }
}
