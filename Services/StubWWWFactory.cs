using Domain;

namespace Services
{
	/// <summary>
	/// Class to map the IWWW interface onto concrete implementations
	/// </summary>
	public class StubWWWFactory : IWWWFactory
	{
		public StubWWWFactory()
		{
		}
		
		public IWWW GetWWW()
		{
			// A new stub on each call; no instance is shared.
			return new StubWWW();
		}

	}	// end public class StubWWWFactory : IWWWFactory
}
