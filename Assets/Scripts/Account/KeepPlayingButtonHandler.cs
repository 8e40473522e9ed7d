using Common;

/// <summary>
/// On the KeepLoggedIn checkbox: keeps its state as "KeepLoggedIn", which ClientLoginService reads at the next start.
/// </summary>
public class KeepPlayingButtonHandler : BaseBehaviour
{
    void OnClick()
    {
        LocalRepositoryFactory fact = BaseBehaviour.gs.repoFact as LocalRepositoryFactory;
        UICheckbox box = GetComponent<UICheckbox>();
        // Nothing is saved unless the repository factory is a LocalRepositoryFactory and this
        // object has a UICheckbox.
        if (fact == null || box == null) return;

        fact.GetStringRepository().Save("KeepLoggedIn", box.isChecked ? "true" : "false");
    }
}
