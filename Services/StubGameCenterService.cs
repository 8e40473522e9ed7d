using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IGameCenterService service
	/// </summary>
	public class StubGameCenterService : IGameCenterService
	{
		public StubGameCenterService()
		{
		}

		public string GetId(GameState gs)
		{
			// Always an empty string, never null.
			return "";
		}
	}	// end public class StubGameCenterService : IGameCenterService
}
