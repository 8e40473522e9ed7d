using Domain.CardGame;

namespace Services.Slugger
{
	public class SluggerGameStatus
	{
		//Base Run helpers
		public int Inning;			// Starts at 1
		public int Outs;			// 0, 1, 2
		public int Runs;			//Total runs this run
		/// <summary>
		/// Always three entries, one per base; "0" marks an empty base.
		/// </summary>
		public string[] Runners;	// base occupiers for current game, 0=none

		public int AtBats;
		public int Hits;
		public int BaseHits;
		public int Doubles;
		public int Triples;
		public int HomeRuns;



		/// <summary>
		/// Inning starts at 1; counts and outs start at 0.
		/// </summary>
		public SluggerGameStatus()
		{
			Inning = 1;
			Runners = new string[3];
			for (int j = 0; j < Runners.Length; j++)
			{
				Runners[j] = "0";
			}
		}
	}
}
