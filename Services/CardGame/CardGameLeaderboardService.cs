/*
 * Tracks per-user and global leaderboards for a card game and applies end-of-game score updates to
 * them. On a client, the global list is set directly. On a server, it is loaded from the
 * repository and cached for about a minute, guarded by a lock. A user's own list is loaded once
 * and cached on the game state, and new entries for unseen leaderboard and season pairs are
 * appended to that same list so the final SaveAll persists them. Score changes are delegated to
 * updater objects that are found by reflection and built into a dictionary on first use.
 */
namespace Services.CardGame
{
    using Domain;
    using Domain.CardGame;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;

    public class CardGameLeaderboardService : ICardGameLeaderboardService
    {
        /// <summary>
        /// Holds the list passed to SetGlobalLeaderboards on a client, or the repository result on
        /// a server; it is reset to null when the server cache expires.
        /// </summary>
        private IList<UserLeaderboard> _globalLeaderboards;
        /// <summary>
        /// Serializes the server-side expiry check and reload, so concurrent callers share one
        /// load.
        /// </summary>
        private object LeaderboardLock = new object();
        /// <summary>
        /// Set at construction, so the first server call loads because the list is still null;
        /// after that, a reload happens once this time is more than a minute old.
        /// </summary>
        private DateTime _refreshTime = DateTime.UtcNow;
        /// <summary>
        /// Maps leaderboard type id to updater and is built once by CreateUpdaterDictionary; once
        /// set, even to an empty dictionary, it is never rebuilt.
        /// </summary>
        private IDictionary<int, ILeaderboardUpdater> _updaterDict;

        public CardGameLeaderboardService() {
        }

        /// <summary>
        /// Stores the list only when not running as a server, and a null game state counts as a
        /// client; a server loads its own copy from the repository.
        /// </summary>
        public void SetGlobalLeaderboards(GameState gs, IList<UserLeaderboard> gl) {
            if (gs != null && gs.IsServer) {
                return;
            }
            _globalLeaderboards = gl;
        }
        
        public virtual IList<UserLeaderboard> GetGlobalLeaderboards(GameState gs) {
            // Only used on client:
            if (!gs.IsServer) {
                return _globalLeaderboards;
            }

            // On the server, if the last refresh was 90 seconds ago the cache is cleared and
            // reloaded, while at 30 seconds the cached list is returned as is.
            lock (LeaderboardLock) {
                try {
                    if (_refreshTime < DateTime.UtcNow.AddMinutes(-1)) {
                        _refreshTime = DateTime.UtcNow;
                        _globalLeaderboards = null;
                    }
                    try {
                        if (_globalLeaderboards == null) {
                            using (var rep = gs.repoFact.Find<UserLeaderboard>()) {
                                _globalLeaderboards = rep.LoadAll();
                            }
                        }
                    }
                    catch (Exception e) {
                        // A failed load is logged through the game state's dispatcher and the list
                        // falls back to empty below, so callers get an empty list rather than an
                        // exception.
                        gs.Dispatch("Log", "Global leaderboards failed to load: " + e.Message);
                    }
                    if (_globalLeaderboards == null) {
                        _globalLeaderboards = new List<UserLeaderboard>();
                    }
                }
                catch (Exception) {
                }
                return _globalLeaderboards;
            }
        }

        /// <summary>
        /// Returns the first global entry whose LeaderboardId matches; an id below 1, a missing
        /// repository factory or no match gives null.
        /// </summary>
        public virtual UserLeaderboard GetGlobalLeaderboard(GameState gs, int id) {
            if (gs == null || gs.repoFact == null || id < 1) {
                return null;
            }

            var glboards = GetGlobalLeaderboards(gs);
            if (glboards == null) {
                return null;
            }

            foreach (var glboard in glboards) {
                if (glboard.LeaderboardId == id) {
                    return glboard;
                }
            }
            return null;
        }

        // List of all leaderboards for the given user
        public IList<UserLeaderboard> GetUserLeaderboard(GameState gs, string userId) {
            if (gs == null || gs.user == null || gs.repoFact == null || string.IsNullOrEmpty(userId)) {
                return null;
            }
            // Once loaded, the current user's list is served from the game state cache; other
            // users are read from the repository on every call and never cached.
            if (gs.leaderboards != null && userId == gs.user.Id) {
                return gs.leaderboards;
            }
            IList<UserLeaderboard> lboards = null;
            using (var rep = gs.repoFact.Find<UserLeaderboard>()) {
                lboards = rep.LoadAll(userId);
            }
            // Just make sure it's never null...
            if (lboards == null) {
                lboards = new List<UserLeaderboard>();
            }
            // The same list instance is cached, so later additions to it, such as new entries from
            // GetMyLeaderboardById, are what UpdateLeaderboardsAfterGame saves.
            if (userId == gs.user.Id) {
                gs.leaderboards = lboards;
            }
            return lboards;
        }

        /// <summary>
        /// Scans the executing assembly for types whose full name contains
        /// Services.&lt;GamePrefix&gt;.Leaderboards. and that implement ILeaderboardUpdater. Each
        /// is created with its parameterless constructor and keyed by the id of the leaderboard
        /// type it reports. For prefix Foo the match string is Services.Foo.Leaderboards., found
        /// anywhere in the name. With no settings, no prefix or no CardGameData, an empty
        /// dictionary is stored and never rebuilt.
        /// </summary>
        private void CreateUpdaterDictionary(GameState gs) {
            if (_updaterDict != null) {
                return;
            }
            var dict = new Dictionary<int, ILeaderboardUpdater>();
            if (gs == null || gs.settings == null) {
                _updaterDict = dict;
                return;
            }
            var prefix = gs.settings.Find("GamePrefix");
            if (string.IsNullOrEmpty(prefix)) {
                _updaterDict = dict;
                return;
            }
            var data = gs.data as CardGameData;
            if (data == null) {
                _updaterDict = dict;
                return;
            }
            Assembly assem = Assembly.GetExecutingAssembly();
            Type[] types = assem.GetTypes();
            string targetNamespace = "Services." + prefix + ".Leaderboards.";
            foreach (var type in types) {
                if (type.FullName.IndexOf(targetNamespace) >= 0) {
                    var iface = type.GetInterface("ILeaderboardUpdater");
                    if (iface != null) {
                        var updater = Activator.CreateInstance(type) as ILeaderboardUpdater;
                        if (updater != null) {
                            var lt = data.GetLeaderboardType(updater.GetLeaderboardTypeId());
                            if (lt != null) {
                                // When two updaters map to the same type id, the one met later in
                                // the assembly's type order replaces the earlier one.
                                if (dict.ContainsKey(lt.Id)) {
                                    dict.Remove(lt.Id);
                                }
                                dict[lt.Id] = updater;
                            }
                        }
                    }
                }
            }
            _updaterDict = dict;
        }

        /// <summary>
        /// On the first call, builds the dictionary from this game state's settings and data; then
        /// returns the updater for that leaderboard type id, or null.
        /// </summary>
        public ILeaderboardUpdater GetUpdaterForLeaderboard(GameState gs, int lid) {
            CreateUpdaterDictionary(gs);
            if (_updaterDict == null) {
                return null;
            }
            if (!_updaterDict.ContainsKey(lid)) {
                return null;
            }
            return _updaterDict[lid];
        }
        
        /// <summary>
        /// Finds the current user's entry for a leaderboard and season, creating it if absent. For
        /// example, user u1, leaderboard 3 and season 2 give a new entry with id u1x3y2, appended
        /// to the cached list so it is saved with the others.
        /// </summary>
        public UserLeaderboard GetMyLeaderboardById(GameState gs, int lid, int seasonId) {
            if (gs == null || gs.user == null) {
                return null;
            }
            if (string.IsNullOrEmpty(gs.user.Id)) {
                return null;
            }
            IList<UserLeaderboard> llist = GetUserLeaderboard(gs, gs.user.Id);
            // A null list arises only when GetUserLeaderboard rejected its inputs; the fallback
            // list is attached to the game state only if none is cached there.
            if (llist == null) {
                llist = new List<UserLeaderboard>();
                if (gs.leaderboards == null) {
                    gs.leaderboards = llist;
                }
            }
            foreach (var l  in llist) {
                if (l.LeaderboardId == lid && l.SeasonId == seasonId) {
                    return l;
                }
            }
            var lboard = new UserLeaderboard() {
                LeaderboardId = lid,
                SeasonId = seasonId,
                Id = gs.user.Id + "x" + lid + "y" + seasonId,
                UserId = gs.user.Id,
                UserName = gs.user.Name
            };
            llist.Add(lboard);
            return lboard;
        }
        
        /// <summary>
        /// Runs only for a game marked over. It loads the user's boards first so gs.leaderboards is
        /// filled. For each leaderboard type it picks the matching game leaderboard and updates the
        /// user's entry. It then saves every cached board in one SaveAll and plays at most one
        /// sound.
        /// </summary>
        public void UpdateLeaderboardsAfterGame(GameState gs, SportsCardGame game) {
            if (gs == null || gs.fact == null || gs.repoFact == null || gs.settings == null || gs.user == null) {
                return;
            }
            if (game == null || !game.GameIsOver) {
                return;
            }
            GetUserLeaderboard(gs, gs.user.Id);
            var data = gs.data as CardGameData;
            if (data == null) {
                return;
            }
            ICardGameService igs = gs.fact.GetInstance<ICardGameService>();
            if (igs == null) {
                return;
            }
            if (data.LeaderboardTypes == null || data.Leaderboards == null) {
                return;
            }
            // The game type is looked up only so that an unknown type stops the update.
            var gt = data.GetGameType(game.GameTypeId);
            if (gt == null) {
                return;
            }
            bool pbUpdated = false, globalUpdated = false;
            using (var rep = gs.repoFact.Find<UserLeaderboard>()) {
                foreach (var lt in data.LeaderboardTypes) {
                    // Get game leaderboard data:
                    CardGameLeaderboard cgl = null;
                    // Per-game-type leaderboards use this game's type; other leaderboard types use
                    // the board for game type 5.
                    if (lt.IsPerGameType) {
                        cgl = data.GetLeaderboardByType(game.GameTypeId, lt.Id);
                    }
                    else {
                        cgl = data.GetLeaderboardByType(5, lt.Id);  // just grab the stats one... 
                    }
                    if (cgl != null) {
                        var season = data.SeasonId;
                        // Non-seasonal types use season 0, so one entry spans all seasons.
                        if (lt.IsSeasonal == false) {
                            season = 0;
                        }
                        // Get local leaderboard to update:
                        var localLboard = GetMyLeaderboardById(gs, cgl.Id, season);
                        if (localLboard != null) {
                            double oldScore = localLboard.Score;
                            UpdateOneLeaderboard(gs, game, data, igs, lt, localLboard);
                            double curScore = localLboard.Score;
                            // A personal best needs an earlier positive score, so a first score on
                            // a board does not count, and only per-game-type boards qualify.
                            if (oldScore > 0 && curScore > oldScore && lt.IsPerGameType) {
                                pbUpdated = true;
                            }
                            // The client's leaders (the server would cache its leaders before these boards are saved):
                            var glboard = gs.IsServer ? null : GetGlobalLeaderboard(gs, cgl.Id);
                            // A global best needs the score to rise in this game and also beat the
                            // cached global entry for the same board.
                            if (glboard != null && curScore > oldScore && curScore > glboard.Score) {
                                globalUpdated = true;
                            }
                        }                        
                    }
                }
                rep.SaveAll(gs.leaderboards);
            }
            {
                // A global best takes precedence, so only one sound plays even when both flags are
                // set.
                var audio = gs.fact.GetInstance<IAudioService>();
                if (globalUpdated) {
                    audio.PlaySound(gs, "NewOverallBest", 1, 1.0f);
                }
                else if (pbUpdated) {
                    audio.PlaySound(gs, "NewPersonalBest", 1, 1.0f);
                }
            }
        }

        /// <summary>
        /// Returns without change when any argument is null or no updater is registered for the
        /// type, so the caller sees the old score. Otherwise it stamps the current user's id and
        /// name on the entry before the updater adjusts it.
        /// </summary>
        public void UpdateOneLeaderboard(GameState gs, SportsCardGame game, CardGameData data, ICardGameService igs, 
                                         CardGameLeaderboardType lt, UserLeaderboard ul) {
            if (gs == null || game == null || data == null || igs == null || lt == null || ul == null) {
                return;
            }
            var lu = GetUpdaterForLeaderboard(gs, lt.Id);
            if (lu == null) {
                return;
            }
            ul.UserId = gs.user.Id;
            ul.UserName = gs.user.Name;
            lu.UpdateLeaderboard(gs, game, data, igs, lt, ul);
        }
    }
}
