using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IAnalyticsService service
	/// </summary>
	public class StubAnalyticsService : IAnalyticsService
	{
		/// <summary>
		/// This stub holds no state and its constructor does nothing.
		/// </summary>
		public StubAnalyticsService()
		{
		}
		
	}	// end public class StubAnalyticsService : IAnalyticsService
}
