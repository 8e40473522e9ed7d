/*
 * Screen service that does nothing: every override is empty or returns null, an empty string or a
 * new empty list. This lets the ScreenService base class run with no real UI objects behind it.
 */
using System.Collections.Generic;
using Domain;

namespace Services
{
	/// <summary>
	/// Test stub for IScreenService service
	/// </summary>
	public class StubScreenService : ScreenService<object>
	{
		public StubScreenService()
		{
		}
		
		protected override void SetShowing(GameState gs, object obj, bool val)
		{
		}
		
		protected override object FindObjectByName(GameState gs, string name)
		{
			return null;
		}
		
		protected override string GetObjectName(GameState gs, object obj)
		{
			return "";
		}

		
		protected override void FadeOut(GameState gs, object obj)
		{
		}
		
		protected override void FadeIn(GameState gs, object obj)
		{
		}

		protected override void InnerShowScreenData(GameState gs, object screen, object data)
		{
		}
		
		public override void OnRemoveAllScreens(GameState gs)
		{
		}
		
		// Text field accessors

		public override void SetText(GameState gs, string screenName, string fieldName, string text)
		{
		}

		public override string GetText(GameState gs, string screenName, string fieldName)
		{
			return "";
		}

		/// <summary>
		/// Returns a new list on each call, so a caller that adds to it changes nothing shared.
		/// </summary>
		public override IList<string> GetNonScreenUIList(GameState gs)
		{
			return new List<string>();
		}		
		
	}
}
