/*
 * Shows the current game's points, comma formatted, on the Points screen, refreshing at most every
 * 0.4 seconds from Update.
 */
using UnityEngine;
using System;

using Domain;
using Services;
using Services.CardGame;
using Services.Slugger;
using Domain.CardGame;
using Common;

public class PointsUIHandler : ScreenHandler
{
	private DateTime LastDataShown = DateTime.UtcNow;

	private void Start()
	{
	}

	public override string GetScreenName()
	{
		return "Points";
	}

	private void Update()
	{
		if ((DateTime.UtcNow-LastDataShown).TotalSeconds < 0.4) {
			return;
		}
		LastDataShown = DateTime.UtcNow;

		ShowData();
	}
	
	public override void ShowData(object data=null)
	{
		if (gs == null || gs.fact == null) {
			return;
		}

		// A game passed in takes precedence over gs.game. With no game, or with a card game
		// service that is not SluggerCardGameService, the text is cleared and the label, text and
		// background are hidden.
		SportsCardGame currentGame = data as SportsCardGame;
		if (currentGame == null) {
			currentGame = gs.game;
		}
		SluggerCardGameService scgs = gs.fact.GetInstance<ICardGameService>() as SluggerCardGameService;
		
		if (currentGame == null || scgs == null) {
			SetText("PointsText", string.Empty);
			UITools.SetActive(GetParent(), "PointsText", false);
			UITools.SetActive(GetParent(), "PointsLabel", false);
			UITools.SetActive(GetParent(), "Background", false);
			return;
		}

		UITools.SetActive(GetParent(), "PointsLabel", true);
		UITools.SetActive(GetParent(), "PointsText", true);
		UITools.SetActive(GetParent(), "Background", true);
		SetText("PointsText", StrUtils.PrintCommaValue(scgs.GetPoints(gs, currentGame)));
	}
}
