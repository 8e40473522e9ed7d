/*
 * Handles a tap on the pitch control. It restarts the pitcher animation, then either asks the
 * server for the next card or shows the card already fetched. It then starts the pitch coroutine
 * from CardGameUIHandler on the CardQuestionsHandler found under the screen root. Taps less than
 * three seconds apart are ignored.
 */
using UnityEngine;
using Services;
using Services.CardGame;
using Services.Slugger;
using Domain;
using Domain.CardGame;
using Common;
using System;

public class PitchHandler : ScreenHandler
{
	private DateTime LastClickTime;

	public override string GetScreenName()
	{
		return "CardQuestions";
	}
	
	private void Start()
	{
		// Backdates the last click so that the first tap passes the three-second guard.
		LastClickTime = DateTime.UtcNow.AddSeconds(-100);
	}

	public void OnClick()
	{
		if (gs == null || gs.fact == null) {
			return;
		}

		if (gs == null || gs.game == null || gs.game.GameIsOver || gs.user == null) {
			Hide();
			return;
		}
		
		if (LastClickTime > DateTime.UtcNow.AddSeconds(-3)) {
			return;
		}

		LastClickTime = DateTime.UtcNow;
		
		Animator anim = AnimUtils.GetAnimator("Pitcher", "Pitcher");
		if (anim != null) {
			anim.speed = 0.66f;
			anim.ForceStateNormalizedTime(0);
		}

		CardGameUIHandler uiHandler = gs.fact.GetInstance<CardGameUIHandler>();
		Card card = uiHandler.GetNextCardToShow(gs);
		
		uiHandler.GettingCardData = true;
		uiHandler.GetCardDataStartTime = DateTime.UtcNow;

		GameObject parentGo = GetParent();
		// A missing card, or one that already has a result, means a fresh card is needed. The
		// request goes out, and the pitch button and every result slot are hidden: at least four
		// slots, even when AnswersPerQuestion is smaller.
		if (card == null || !string.IsNullOrEmpty(card.Result)) {
			ClientCommandService ccs = gs.fact.GetInstance<ClientCommandService>();
			Command cmd = new Command { Name = CommandList.GetNextCard };
			cmd.SetVar("gameid", gs.user.Id);
			ccs.GetData(gs, cmd);
			
			uiHandler.StartGetPitch = DateTime.UtcNow;
			
			// Delete the previous results...
			int cnt = 4;
			CardGameData data = gs.data as CardGameData;
			if (data != null) {
				cnt = data.AnswersPerQuestion;
			}
			if (cnt < 4) {
				cnt = 4;
			}
			UITools.SetActive(parentGo, UnityCardGameUIHandler.PitchButton, false);
			for(int i=0;i<cnt;i++) {
				UITools.SetActive(parentGo, UnityCardGameUIHandler.ResultsLabelPrefix+i, false);
				UITools.SetActive(parentGo, UnityCardGameUIHandler.ResultsPrefix+i, false);
				UITools.SetActive(parentGo, UnityCardGameUIHandler.ResultsBGPrefix+i, false);
			}
		} else {
			uiHandler.StartShowCard(gs, gs.game, card);
		}

		if (parentGo != null) {
			CardQuestionsHandler cqh = parentGo.GetComponentInChildren<CardQuestionsHandler>();
			if (cqh != null) {
				cqh.StartCoroutine(uiHandler.OnPitch(gs));
			}
		}
	}
}
