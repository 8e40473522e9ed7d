/*
 * Empty implementation of Domain.INetworkService with only a default constructor.
 */
namespace Services
{
	public class MockNetworkService : Domain.INetworkService
	{
		public MockNetworkService ()
		{
		}
	}
}
