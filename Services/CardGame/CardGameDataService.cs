/*
 * Loads card game data by creating an empty CardGameData and passing it, with the repository
 * factory, to an overridable hook.
 */
namespace Services.CardGame
{
    using Domain;
    using Domain.CardGame;

    public class CardGameDataService : GameDataService<CardGameData>
    {
        public CardGameDataService() {
        }
        
        public override GameData LoadGameData(IRepositoryFactory repoFact) {
            var data = new CardGameData();
            LoadExternalData(data, repoFact);
            return data;
        }

        /// <summary>
        /// The base hook only returns; derived classes fill the data here.
        /// </summary>
        protected virtual void LoadExternalData(CardGameData data, IRepositoryFactory repoFact) {
            if (data == null) {
                return;
            }
        }
    }
}
