/*
 * Opens the configured Twitter page through the LeaveApp screen, but only when the factory and
 * game data exist and the card-game UI handler allows leaving the game now.
 */
using Services.CardGame;

using Domain;
using Domain.CardGame;

public class TwitterButtonHandler : BaseBehaviour
{
    public void OnClick()
    {
        if (BaseBehaviour.gs.fact == null || BaseBehaviour.gs.data == null) return;

        var handler = BaseBehaviour.gs.fact.GetInstance<CardGameUIHandler>();
        if (!handler.CanLeaveGame(BaseBehaviour.gs)) return;

        var service = BaseBehaviour.gs.fact.GetInstance<IScreenService>();
        service.ShowScreen(BaseBehaviour.gs, "LeaveApp", false, BaseBehaviour.gs.data.GetSetting("TwitterPage"));
    }
}
