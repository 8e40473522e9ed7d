using Services.CardGame;

/// <summary>
/// On AnswerButton&lt;N&gt;: answers the question shown with answer N.
/// </summary>
public class AnswerQuestionHandler : BaseBehaviour
{
	public void OnClick()
	{
		int answer;
		// The answer number is the object name without AnswerPrefix; a name that does not parse
		// does nothing.
		if (gs.fact == null || !int.TryParse(name.Replace(UnityCardGameUIHandler.AnswerPrefix, string.Empty), out answer)) {
			return;
		}
		gs.fact.GetInstance<CardGameUIHandler>().SelectAnswer(gs, answer);
	}
}
