using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IMailService service
	/// </summary>
	public class StubMailService : IMailService
	{
		/// <summary>
		/// This stub holds no state and its constructor does nothing.
		/// </summary>
		public StubMailService()
		{
		}
	}	// end public class StubMailService : IMailService
}
