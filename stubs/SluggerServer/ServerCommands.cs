// Stand-in for the game's server commands: one *Comm(GameState, Command) method per command, registered by the
// project's CommandService.SetupServerCommands. Each runs the project's own services in server role.
using System;
using System.Collections.Generic;
using Common;
using Domain;
using Domain.CardGame;

namespace SluggerServer
{
    public class ServerCommands
    {
        private static string Var(Command comm, string key)
        {
            int idx = comm.Keys.IndexOf(key);
            return idx < 0 ? string.Empty : comm.Vals[idx];
        }

        private static Result Answer(Command comm, object data = null, string msg = null)
        {
            return new Result { Name = comm.Name, Ok = true, Data = data, Msg = msg };
        }

        private static UserRepository Users(GameState gs)
        {
            return (UserRepository)gs.repoFact.Find<CardGameUser>();
        }

        #region Users

        public Result SignUpComm(GameState gs, Command comm)
        {
            ICardGameUserService users = gs.fact.GetInstance<ICardGameUserService>();
            string email = Var(comm, "email").ToLower();
            string err = users.ScreenNameError(gs, Var(comm, "screenname"));
            if (string.IsNullOrEmpty(err)) err = users.EmailError(gs, email);
            if (string.IsNullOrEmpty(err)) err = users.PasswordError(gs, Var(comm, "password"));
            if (!string.IsNullOrEmpty(err)) return Answer(comm, null, err);

            CardGameUser user = new CardGameUser
            {
                Id = HashUtils.NewGuid(),
                Name = Var(comm, "screenname"),
                Email = email,
                Password = users.GetPasswordHash(gs, Var(comm, "password")),
                NetworkId = Var(comm, "networkid"),
                NetworkName = Var(comm, "networkname"),
                SessionId = HashUtils.NewGuid()
            };
            Users(gs).Save(user);
            gs.user = user;
            return Answer(comm, user);
        }

        public Result LoginComm(GameState gs, Command comm)
        {
            string networkId = Var(comm, "networkid");
            string password = Var(comm, "password");
            UserRepository users = Users(gs);
            CardGameUser user = users.Find(u => string.Equals(u.NetworkId, networkId, StringComparison.OrdinalIgnoreCase) && u.Password == password);
            if (user == null) return Answer(comm, null, "Wrong email or password");

            user.SessionId = HashUtils.NewGuid();
            users.Save(user);
            gs.user = user;
            return Answer(comm, user);
        }

        public Result ForgotPasswordComm(GameState gs, Command comm)
        {
            return Answer(comm);
        }

        #endregion

        #region Game data, completed games, leader boards

        public Result LoadGameDataComm(GameState gs, Command comm)
        {
            return Answer(comm, gs.data);
        }

        public Result LoadGameComm(GameState gs, Command comm)
        {
            SportsCardGame game = LoadGame(gs);
            if (game == null || game.GameIsOver) return new Result { Name = comm.Name };
            return Answer(comm, game);
        }

        public Result LoadMyCompletedGamesDataComm(GameState gs, Command comm)
        {
            if (gs.user == null) return new Result { Name = comm.Name };
            List<CompletedCardGame> games = new List<CompletedCardGame>();
            foreach (CompletedCardGame ccg in gs.repoFact.Find<CompletedCardGame>().LoadAll())
            {
                if (ccg.UserId == gs.user.Id) games.Add(ccg);
            }
            games.Sort((a, b) => a.FinishDate.CompareTo(b.FinishDate));
            return Answer(comm, games);
        }

        public Result LoadMyLeaderboardDataComm(GameState gs, Command comm)
        {
            if (gs.user == null) return new Result { Name = comm.Name };
            IList<UserLeaderboard> boards = gs.fact.GetInstance<ICardGameLeaderboardService>().GetUserLeaderboard(gs, gs.user.Id);
            return Answer(comm, new List<UserLeaderboard>(boards));
        }

        /// <summary>
        /// For each leader board, the best of its users' boards (this season's, or the lifetime ones).
        /// </summary>
        public Result LoadGlobalLeaderboardDataComm(GameState gs, Command comm)
        {
            int season = ((CardGameData)gs.data).SeasonId;
            Dictionary<int, UserLeaderboard> best = new Dictionary<int, UserLeaderboard>();
            foreach (UserLeaderboard ul in gs.fact.GetInstance<ICardGameLeaderboardService>().GetGlobalLeaderboards(gs))
            {
                if (ul.SeasonId != 0 && ul.SeasonId != season) continue;
                UserLeaderboard found;
                if (!best.TryGetValue(ul.LeaderboardId, out found) || ul.Score > found.Score) best[ul.LeaderboardId] = ul;
            }
            return Answer(comm, new List<UserLeaderboard>(best.Values));
        }

        #endregion

        #region Playing

        /// <summary>
        /// A new game for the user; an unfinished one is first finished as if all its pitches left were outs.
        /// </summary>
        public Result StartCardGameComm(GameState gs, Command comm)
        {
            ICardGameService cards = gs.fact.GetInstance<ICardGameService>();
            SportsCardGame old = LoadGame(gs);
            if (old != null && !old.GameIsOver) cards.FinishGameWithFailures(gs, old);

            int gameType;
            int.TryParse(Var(comm, "gametype"), out gameType);
            SportsCardGame game = new SportsCardGame { Id = gs.user.Id, UserId = gs.user.Id, GameTypeId = gameType };
            cards.SaveGame(gs, game);
            return Answer(comm, game);
        }

        /// <summary>
        /// The next card of the deck that is not in the game yet, under an id of its own in this game.
        /// </summary>
        public Result GetNextCardComm(GameState gs, Command comm)
        {
            SportsCardGame game = LoadGame(gs);
            if (game == null || game.GameIsOver) return Answer(comm, null, "No game");

            foreach (Card card in gs.repoFact.Find<Card>().LoadAll())
            {
                bool inGame = false;
                foreach (Card played in game.Cards) inGame = inGame || played.Id.Split('-')[0] == card.Id;
                if (inGame) continue;

                card.Id = card.Id + "-" + HashUtils.NewGuid().Substring(0, 8);
                game.Cards.Add(card);
                gs.fact.GetInstance<ICardGameService>().SaveGame(gs, game);
                return Answer(comm, card);
            }
            return Answer(comm, null, "No cards left");
        }

        public Result SetCardStartTimeComm(GameState gs, Command comm)
        {
            SportsCardGame game = LoadGame(gs);
            if (game == null) return new Result { Name = comm.Name };

            ICardGameService cards = gs.fact.GetInstance<ICardGameService>();
            string err = cards.SetCardStartTime(gs, game, game.GetCardById(Var(comm, "cardid")), Var(comm, "cardid"));
            cards.SaveGame(gs, game);
            return new Result { Name = comm.Name, Ok = string.IsNullOrEmpty(err), Msg = err };
        }

        /// <summary>
        /// Scores the last card as the client did; the game's end adds its AddCompletedCardGame result.
        /// </summary>
        public Result AnswerCardComm(GameState gs, Command comm)
        {
            SportsCardGame game = LoadGame(gs);
            if (game == null || game.GameIsOver) return new Result { Name = comm.Name };

            int seconds;
            int.TryParse(Var(comm, "secondsleft"), out seconds);
            List<int> answers = new List<int>();
            for (int i = 0; comm.Keys.Contains("answer" + i); i++)
            {
                int answer;
                answers.Add(int.TryParse(Var(comm, "answer" + i), out answer) ? answer : -1);
            }

            ICardGameService cards = gs.fact.GetInstance<ICardGameService>();
            string result = cards.GetResultFromAnswers(gs, game, seconds, answers.ToArray());
            if (!cards.AddResultToLastCard(gs, game, seconds, result)) return new Result { Name = comm.Name };
            cards.UpdateScoreAfterCard(gs, game);
            if (!game.GameIsOver) cards.SaveGame(gs, game);
            return Answer(comm);
        }

        public Result RemoveBadCardComm(GameState gs, Command comm)
        {
            SportsCardGame game = LoadGame(gs);
            Card card = game == null ? null : gs.fact.GetInstance<ICardGameService>().RemoveBadCard(gs, game, Var(comm, "cardid"));
            return new Result { Name = comm.Name, Ok = card != null, Data = card };
        }

        public Result ClientErrorComm(GameState gs, Command comm)
        {
            gs.Dispatch("Log", "Client error: " + Var(comm, "message") + " -- " + Var(comm, "reason") + " -- " + Var(comm, "reason2"));
            return Answer(comm);
        }

        public Result ChallengeFriendComm(GameState gs, Command comm)
        {
            return Answer(comm);
        }

        public Result SendInternalMessageComm(GameState gs, Command comm)
        {
            return Answer(comm);
        }

        #endregion

        private static SportsCardGame LoadGame(GameState gs)
        {
            if (gs.user == null) return null;
            return gs.repoFact.Find<SportsCardGame>().Load(gs.user.Id);
        }
    }
}
