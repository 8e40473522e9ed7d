using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IWWW service
	/// </summary>
	public class StubWWW : IWWW
	{
		public StubWWW()
		{
		}
		
		/// <summary>
		/// The callback is never invoked, so no caller ever receives data.
		/// </summary>
		public void GetData(GameState gs, string uri, ClientStringCallback callback)
		{
		}
	}
}
