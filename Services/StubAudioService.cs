using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IAudioService service
	/// </summary>
	public class StubAudioService : IAudioService
	{
		public StubAudioService()
		{
		}
		public bool PlaySound(GameState gs, string name, int times = 1, float volume = 1f)
		{
			// Always reports that no sound was played.
			return false;
		}

		public void PreloadAudio(GameState gs)
		{

		}

		public object GetAudioObject(GameState gs, string name)
		{
			// Always null, so callers must handle a missing audio object.
			return null;
		}

		public void StopAllAudio(GameState gs)
		{
		}

	}	// end public class StubAudioService : IAudioService
}
