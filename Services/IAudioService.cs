using Domain;

namespace Services
{
	/// <summary>
	/// Interface for managing audio resources (preloading and playing)
	/// </summary>
	public interface IAudioService
	{
		/// <summary>
		/// Play an audio sample with the given sound name
		/// </summary>
		/// <param name="gs"></param>
		/// <param name="name"></param>
		/// <returns></returns>
		bool PlaySound(GameState gs, string name, int times = 1, float volume = 1f);

		/// <summary>
		/// Check the GameState for list of audio to preload and loads it into memory
		/// </summary>
		/// <param name="gs"></param>
		void PreloadAudio(GameState gs);

		/// <summary>
		/// Returned as object, so callers must cast to the platform's audio type.
		/// </summary>
		object GetAudioObject(GameState gs, string name);

		/// <summary>
		/// The stub implementation does nothing here.
		/// </summary>
		void StopAllAudio(GameState gs);

	}	// end public interface IAudioService
}
