/*
 * Keeps one cached game data object of type T, loading it from a repository under a fixed id and
 * reloading it once RefreshMinutes have passed since the last load. Loading and saving each take a
 * repository from the factory and dispose it when done; saving writes the record and then a backup
 * copy under a randomized id. GetGameData runs SetupForGame on each freshly loaded object, and
 * PreloadContent starts audio then art preloading for the state's data.
 */
using System;
using Domain;

namespace Services {
    public class GameDataService<T> : IGameDataService where T : GameData, new() {

        /// <summary>
        /// Cached result of GetGameData; replaced on each refresh.
        /// </summary>
        private GameData _instance;

        //Minutes between a game data refresh
        public int RefreshMinutes = 20; 
        /// <summary>
        /// Time of the last load; the first GetGameData call loads anyway because the cache starts
        /// null.
        /// </summary>
        public DateTime LastRefreshTime = DateTime.UtcNow;

        public GameDataService() {
            GameDataId = "GameData";
        }
        /// <summary>
        /// Record id used for each load and stamped onto each returned object; defaults to
        /// "GameData".
        /// </summary>
        public virtual string GameDataId { get; set; }

        public virtual GameData LoadGameData(IRepositoryFactory repoFact) {
            // Without a repository factory a new empty T is returned, not an error.
            if (repoFact == null) {
                T ret = new T();
                ret.Id = GameDataId;
                return ret;
            }
            IRepository<T> dataRepo = repoFact.Find<T>();
            try {
                T dat = null;
                if (dataRepo != null) {
                    dat = dataRepo.Load(GameDataId);
                }

                // A missing record or repository also yields a new T, so callers get no null from
                // here.
                if (dat == null) {
                    dat = new T();
                }

                // The id is forced to GameDataId even on a loaded record.
                dat.Id = GameDataId;
                return dat;
            }
            finally {
                if (dataRepo != null) {
                    dataRepo.Dispose();
                }
            }
        }

        public virtual void SaveGameData(GameData data, IRepositoryFactory repoFact, IGameSettings settings) {
            if (data == null || repoFact == null || settings == null) {
                return;
            }
            T dat = data as T;
            if (dat == null) {
                return;
            }

            IRepository<T> dataRepo = repoFact.Find<T>();
            try {
                dataRepo.Save(dat, "");

                //Save backup copy in case a crash occurs
                string realId = dat.Id;
                // The backup goes under the real id plus a dot and a random non-negative number,
                // for example "GameData.1234567"; the id is restored afterwards so the caller's
                // object keeps its real id.
                dat.Id = dat.Id + "." + new Random().Next();
                dataRepo.Save(dat, "");
                dat.Id = realId;
            }
            finally {
                if (dataRepo != null) {
                    dataRepo.Dispose();
                }
            }
        }

        public virtual GameData GetGameData(IObjectFactory fact, IRepositoryFactory repoFact, IGameSettings settings, bool removeInactiveData = false) {
            // Missing factory or settings, or an Env of Dev or Test, sets RefreshMinutes to 20
            // before the age check.
            if (fact == null || settings == null 
                || settings.Find("Env") == "Dev" || settings.Find("Env") == "Test") {
                RefreshMinutes = 20;
            }
            // Reloads when the cache is empty or older than the window: with RefreshMinutes 20, a
            // load 25 minutes ago is stale and one 10 minutes ago is reused.
            if (_instance == null || LastRefreshTime < DateTime.UtcNow.AddMinutes(-RefreshMinutes)) {
                _instance = null;
                // The timestamp is taken before loading, so age is measured from the start of the
                // last load.
                LastRefreshTime = DateTime.UtcNow;
                GameData ret = LoadGameData(repoFact);
                if (ret == null) {
                    ret = new T();
                }
                SetupForGame(fact, ret, settings, removeInactiveData);
                ret.Id = GameDataId;
                _instance = ret;
            }
            return _instance;
        }

        /// <summary>
        /// Sets up currencies from the settings, then strips inactive data only when asked; a null
        /// data or factory skips both.
        /// </summary>
        public virtual void SetupForGame(IObjectFactory fact, GameData data, IGameSettings settings, bool removeInactiveData = false) {
            if (data == null || fact == null) {
                return;
            }

            data.SetupCurrencies(settings, removeInactiveData);
            if (removeInactiveData) {
                data.RemoveInactiveData();
            }
        }

        public virtual void PreloadContent(GameState gs) {
            if (gs == null || gs.data == null) {
                return;
            }

            // Audio is preloaded before art; both services come from the state's factory.
            IAudioService aud = gs.fact.GetInstance<IAudioService>();
            aud.PreloadAudio(gs);

            IArtService art = gs.fact.GetInstance<IArtService>();
            art.PreloadArt(gs);
        }
    }
}
