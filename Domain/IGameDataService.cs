/*
 * Contract for loading, saving and setting up GameData through repository and object factories.
 * The removeInactiveData flags default to false, and GameData.RemoveInactiveData is the virtual
 * hook for that step.
 */
using Domain.CardGame;


namespace Domain
{
    public interface IGameDataService
    {
        string GameDataId { get; set; }

        GameData LoadGameData(IRepositoryFactory repoFact);

        void PreloadContent(GameState gs);

        void SaveGameData(GameData data, IRepositoryFactory repoFact, IGameSettings settings);

        GameData GetGameData(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings, bool removeInactiveData = false);

        void SetupForGame(IObjectFactory fact, GameData data, IGameSettings settings, bool removeInactiveData = false);
    }
}
