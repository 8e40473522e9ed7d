// Stand-in for the game's server database: the project's LocalRepositoryFactory in memory,
// seeded from seed.json; the users' repository also answers ICardGameUserRepository.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Common;
using Domain;
using Domain.CardGame;

namespace SluggerServer
{
    public class ServerRepositoryFactory : LocalRepositoryFactory
    {
        public string News = string.Empty;

        public override IRepository<T> Find<T>()
        {
            if (typeof(T) == typeof(CardGameUser)) return (IRepository<T>)(object)new UserRepository(GetStringRepository(), News);
            return base.Find<T>();
        }

        /// <summary>
        /// Loads the seed file: score types, game types, leader board types (with one leader board per game type
        /// and type: game types 1-4 for the per game type boards, game type 5 for the others), the deck of cards and the news.
        /// </summary>
        public void Seed(string seedFile)
        {
            SeedData seed = JsonSerializer.Deserialize<SeedData>(File.ReadAllText(seedFile));
            News = seed.News;
            Find<CardScoreType>().SaveAll(seed.ScoreTypes);
            Find<CardGameType>().SaveAll(seed.GameTypes);
            Find<CardGameLeaderboardType>().SaveAll(seed.LeaderboardTypes);
            Find<Card>().SaveAll(seed.Cards);

            List<CardGameLeaderboard> boards = new List<CardGameLeaderboard>();
            foreach (CardGameLeaderboardType lt in seed.LeaderboardTypes)
            {
                foreach (CardGameType gt in seed.GameTypes)
                {
                    if (lt.IsPerGameType == (gt.Id == 5)) continue;
                    boards.Add(new CardGameLeaderboard { Id = boards.Count + 1, CardLeaderboardTypeId = lt.Id, CardGameTypeId = gt.Id });
                }
            }
            Find<CardGameLeaderboard>().SaveAll(boards);
        }

        public class SeedData
        {
            public string News { get; set; }
            public List<CardScoreType> ScoreTypes { get; set; }
            public List<CardGameType> GameTypes { get; set; }
            public List<CardGameLeaderboardType> LeaderboardTypes { get; set; }
            public List<Card> Cards { get; set; }
        }
    }

    public class UserRepository : LocalRepository<CardGameUser>, ICardGameUserRepository
    {
        private string news;

        public UserRepository(IStringRepository strings, string news) : base(strings)
        {
            this.news = news;
        }

        public CardGameUser Find(System.Predicate<CardGameUser> match)
        {
            foreach (CardGameUser user in LoadAll()) if (match(user)) return user;
            return null;
        }

        public bool EmailExists(string email)
        {
            return Find(u => string.Equals(u.Email, email, System.StringComparison.OrdinalIgnoreCase)) != null;
        }

        public bool NameExists(string name)
        {
            return Find(u => string.Equals(u.Name, name, System.StringComparison.OrdinalIgnoreCase)) != null;
        }

        public string GetNews()
        {
            return news;
        }
    }
}
