/*
 * Empty implementation of Domain.IUserStubRepository with only a default constructor.
 */
namespace Services
{
	public class MockUserStubRepository : Domain.IUserStubRepository
	{
		public MockUserStubRepository ()
		{
		}
	}
}
