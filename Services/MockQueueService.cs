/*
 * Empty implementation of Domain.IQueueService with only a default constructor.
 */
namespace Services
{
	public class MockQueueService : Domain.IQueueService
	{
		public MockQueueService ()
		{
		}
	}
}
