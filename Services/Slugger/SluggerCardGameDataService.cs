/*
 * Extends the shared CardGameData for the Slugger game after the base loader has filled it. It
 * adds page-link and support settings, audio file entries, a news string, help text and card mask
 * tuning. When a repository factory is given, it also adds game types, score types, leaderboards
 * and leaderboard types read from the database. Settings are stored through data.AddSetting under
 * fixed key names. Per-game-type timer settings can only be built once game types are loaded, so
 * SetupGameTypeTimers runs inside LoadMetaDataFromDatabase rather than alongside the other setting
 * steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Domain;
using Domain.CardGame;
using Services.CardGame;

namespace Services.Slugger
{
    public class SluggerCardGameDataService : CardGameDataService
    {
        public bool SaveNewDataToDB = true;

        public SluggerCardGameDataService()
        {
        }

        /// <summary>
        /// The base class fills its part first and the Slugger additions are layered on top. A null
        /// data stops after the base call. A null factory skips the news lookup and the database
        /// metadata, but the fixed settings, data files, fallback-free help text and mask values
        /// are still applied.
        /// </summary>
        protected override void LoadExternalData(CardGameData data, IRepositoryFactory repoFact)
        {
            base.LoadExternalData(data, repoFact);

            if (data == null)
                return;

            AddURLs(data);
            AddDataFiles(data);
            AddNews(data, repoFact);
            AddHelpText(data);

            // Modify values for Slugger
            data.CardMaskAlpha = 0.65f;
            // Both mask values are set after the base call, so they replace whatever the base
            // loader put there.
            data.CardMaskSpeed = 0.3f;

            if (repoFact != null)
			{
                LoadMetaDataFromDatabase(data, repoFact);
			}
		}

        private void AddURLs(CardGameData data)
        {
            if (data == null)
                return;

            // Keys are fixed names that readers of these settings look up; the values are stored
            // as plain strings.
            data.AddSetting("FacebookPage", "http://www.facebook.com");
            data.AddSetting("ForumsPage", "http://forums.hobbyboard.example/categories.cfm?catid=47");
            data.AddSetting("GooglePage", "http://www.google.com");
            data.AddSetting("PasswordPage", "http://www.gamesite.example/games/Password");
            data.AddSetting("PrizesPage", "http://www.gamesite.example/games/prizes");
            data.AddSetting("StatsPage", "http://www.gamesite.example/games/stats");
            data.AddSetting("TwitterPage", "http://www.twitter.com");
            data.AddSetting("TOSPage", "http://www.gamesite.example/games/");
            data.AddSetting("NewsPage", "http://www.gamesite.example/games/news");
            data.AddSetting("SupportPage", "http://www.gamesite.example/games/support");
            data.AddSetting("GamesPage", "http://www.gamesite.example/games");
            data.AddSetting("AdClickPage", "http://www.gamesite.example/games/click_ad");

            data.AddSetting("SupportEmail", "SluggerSupport@gamesite.example");
        }

        private void AddDataFiles(CardGameData data)
        {
            if (data == null)
                return;

            // The counter is local, so ids run 1 through 8 in insertion order and restart from 1
            // on every call.
            int i = 0;
            // The list is created only when it is missing, so any entries already present are kept
            // and these are appended after them.
            if (data.DataFiles == null)
                data.DataFiles = new List<DataFile>();

            data.DataFiles.Add(new DataFile { Id = ++i, Key = "CheerSolo", Url = "Audio/CheerSolo" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "ButtonClick", Url = "Audio/ButtonClick" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "Ambient", Url = "Audio/BaseballAmbient" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "BigCheer", Url = "Audio/BigHitCheer" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "SmallCheer", Url = "Audio/SmallHitCheer" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "Failure", Url = "Audio/YoureOut" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "CountdownSecond", Url = "Audio/CountdownSecond" });
            data.DataFiles.Add(new DataFile { Id = ++i, Key = "CountdownFinished", Url = "Audio/CountdownFinished" });
        }

        /// <summary>
        /// Writes four string settings per game type, keyed by its id. For example, a type with Id
        /// 2 produces Game2MaxSeconds, Game2MinSeconds, Game2TimeReductionScore and
        /// Game2GameInnings. A null type list adds nothing.
        /// </summary>
        private void SetupGameTypeTimers(CardGameData data)
        {
            if (data == null)
                return;

            IList<CardGameType> gtList = data.GameTypes;
            if (gtList == null)
                return;

            foreach (CardGameType gt in gtList)
            {
                data.AddSetting("Game" + gt.Id + "MaxSeconds", gt.MaxSeconds.ToString());
                data.AddSetting("Game" + gt.Id + "MinSeconds", gt.MinSeconds.ToString());
                data.AddSetting("Game" + gt.Id + "TimeReductionScore", gt.ScoreForOneSecondTimeReduction.ToString());
                data.AddSetting("Game" + gt.Id + "GameInnings", gt.GameInnings.ToString());
            }
        }

        private void AddNews(CardGameData data, IRepositoryFactory repoFact)
        {
            if (data == null || repoFact == null)
                return;

            string news = "";
            // The as cast yields null when the found repository is not an ICardGameUserRepository;
            // the news then stays empty and the fallback message below is used.
            using (var repo = repoFact.Find<CardGameUser>() as ICardGameUserRepository)
            {
                if (repo != null)
                    news = repo.GetNews();
            }

            if (string.IsNullOrEmpty(news))
                news = "Visit the website for more updates!";

            // Existing line breaks are stripped so the only breaks in the result are those added
            // by the two StrUtils calls that follow.
            news = news.Replace("\n", "");
            news = news.Replace("\r", "");

            string newText = StrUtils.InsertCharAtIntervals(news, 170, ' ', '\n');

            //Add in empty lines
            newText = StrUtils.ReplaceAll(newText, "\n", "\r\n\r\n");

            data.AddSetting("NewsText", newText);
        }

        private void AddHelpText(CardGameData data)
        {
            if (data == null)
                return;

            // Paragraphs are separated by blank lines and the whole text is stored as one setting
            // under HelpText.
            string help = "";

            help += "This is a baseball card game which scores on your ability to correctly name baseball players and their baseball cards.\n\n";
            help += "You compete on a game by game basis and accumulate statistics over a period of time which, if top in a category, will result in Leader Board recognition.\n\n";
            help += "Your statistics appear on the Leader Board after 20 games and on the All Time Records board after 100 games.\n\n";
            
            help += "Each series runs three months: Fall (ending midnight PST, December 31), Winter (ending midnight PST, March 31), Spring (ending midnight PST, June 30) and Summer (ending midnight PST, September 30). \n\n";

            help += "If you are in the #1 spot on the Leader Board for any of the 10 statistics in each category, you may win a prize if the stat has been sponsored by one of our advertisers. Not all statistics may offer prizes.\n\n";

            help += "The Vintage (All Cards) and Modern (All Cards) games have three innings. The Vintage HOFers and Stars and Modern HOFers and Stars have one inning. A new inning starts after you’ve had three outs.\n\n";

            help += "To start, select the game category you want play. This will appear after you log in, or click the \"Home\" icon on the upper left of the screen.\n\n";

            help += "Select the \"Pitch\" button. For each question, select the correct answer from four choices.\n\n";

            help += "You must guess the player’s name for a base hit. The correct answers for any of the other questions will result in a double, triple or homerun depending on how many you get right.\n\n";

            help += "During the game, points are awarded based on times, hits, and runs. As you get points, they are displayed during the game and then calculated on the Leader Board.\n\n";

            help += "For a base hit you get 50 points for every second remaining on the scoreboard. For a double you get 500 points for every second remaining on the scoreboard.\n\n";

            help += "For a triple you get 750 points for every second remaining on the scoreboard. For a home run you get 1,000 points for every second remaining on the scoreboard.\n\n";

            help += "In addition, bonus points are awarded for consecutive hits:\n\n";

            help += "2 Base Hits in a row = 50 x 1\n";
            help += "3 Base Hits in a row = 50 x2\n";
            help += "2 Doubles in a row = 500 x 1\n";
            help += "3 Doubles in a row = 500 x 2\n";
            help += "etc\n\n";
            help += "2 Triples in a row = 750 x 1\n";
            help += "3 Triples in a row = 750 x2\n";
            help += "etc\n\n";
            help += "2 Home runs in a row = 1000 x 1\n";
            help += "3 Home runs in a row = 1000 x 2\n";
            help += "etc\n\n";

            help += "Grand Slam = 10000\n";
            help += "For each run scores = 5000\n\n";

            help += "In the Modern categories the time clock starts at 20 seconds and after every 100,000 points on the scoreboard, the clock reduces by one second. In the Vintage HOFers and Stars game, the reduction occurs with every 250,000 points. There is no time reduction in the Vintage (All Cards) category.\n\n";

            help += "All correct answers will appear with an image of the unmasked card after you have made your selections. Select the Pitch button for your next card.\n\n";

            help += "After a game is over your stats and points are totaled and you have the opportunity to play the same game again. \n\n";

            help += "You also can challenge a friend to beat your stats. To start a game in a different category, select the \"Home\" icon.\n\n";

            data.AddSetting("HelpText", help);
        }

        /// <summary>
        /// Each repository is disposed before the next one is opened, and LoadAll is passed an
        /// empty string each time. Game types are loaded first so that SetupGameTypeTimers, called
        /// inside the same block, sees the freshly loaded list.
        /// </summary>
        private void LoadMetaDataFromDatabase(CardGameData data, IRepositoryFactory repoFact)
        {
            if (data == null || repoFact == null)
                return;

            using (var repo = repoFact.Find<CardGameType>())
            {
                data.GameTypes = repo.LoadAll("");
                SetupGameTypeTimers(data);
            }

            using (var repo = repoFact.Find<CardScoreType>())
            {
                data.CardScoreTypes = repo.LoadAll("");
            }

            using (var repo = repoFact.Find<CardGameLeaderboard>())
            {
                data.Leaderboards = repo.LoadAll("");
            }

            using (var repo = repoFact.Find<CardGameLeaderboardType>())
            {
                data.LeaderboardTypes = repo.LoadAll("");
            }
        }
    }
}
