using Domain;

namespace Services.ClientServer
{
	/// <summary>
	/// Interface for configuring app role
	/// </summary>
	public interface IRoleService
	{
		/// <summary>
		/// Implementations decide what comes back for a key they do not hold.
		/// </summary>
		string GetSetting(string key);

	}	// end public interface IRoleService
}
