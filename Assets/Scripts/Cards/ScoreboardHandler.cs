/*
 * Refreshes the scoreboard about every 0.05 seconds with the answer countdown, runs, inning, outs
 * and points, and plays countdown sounds in the last seconds. On the first refresh it moves every
 * widget under the scoreboard root up so that the background meets the top of the screen, and
 * hides the top-bar name. When the countdown reaches zero while it is showing, it submits an
 * answer of -1 through CardGameUIHandler. After any exception, further refreshes stop for the
 * component's lifetime.
 */
using UnityEngine;
using System;

using Domain;
using Services;
using Services.CardGame;
using Services.Slugger;
using Domain.CardGame;
using Common;

public class ScoreboardHandler : ScreenHandler
{
	private DateTime LastDataShown = DateTime.UtcNow;
	private bool isShiftedUp;
	private int shiftHeight;
	private int lastSoundTime = 0;
	private bool gotException = false;
	private int oldtime = 0;
	private int oldruns = 0;
	private int oldinnings = 0;
	private int oldouts = 0;
	private int oldpoints = 0;
	private void Start()
	{
	}
	
	public override string GetScreenName()
	{
		return "Scoreboard";
	}
	
	private void Update()
	{
		if ((DateTime.UtcNow-LastDataShown).TotalSeconds < 0.05) {
			return;
		}
		LastDataShown = DateTime.UtcNow;
		
		ShowData(null);
	}
	
	public override void ShowData(object data=null)
	{
		ShiftUp();
		if (gotException) {
			return;
		}
		try {
			
			if (gs == null || gs.fact == null) {
				return;
			}
			double seconds = 0;
			SportsCardGame currentGame = data as SportsCardGame;
			SluggerCardGameService scgs = gs.fact.GetInstance<ICardGameService>() as SluggerCardGameService;
			
			if (currentGame == null) {
				currentGame = gs.game;
			}
			if (currentGame == null) {
				currentGame = gs.finishedGame;
			}
			CardGameUIHandler uiHandler = gs.fact.GetInstance<CardGameUIHandler>();
			
			// Without a game (the current one, then the finished one) or a Slugger service, only
			// the full answer time is shown, with inning 1 and zeros elsewhere.
			if (currentGame == null || scgs == null) {
				seconds = uiHandler.GetAnswerSeconds(gs, currentGame);
				
				ShowScoreboard(seconds, 0, 1, 0, 0);
				return;
			}
			
			CardGameData cgd = gs.data as CardGameData;
			
			SluggerGameStatus currentStatus = scgs.ReadStatusData(gs, currentGame, null);
			if (currentStatus == null) {
				currentStatus = new SluggerGameStatus();
			}
			seconds = uiHandler.GetAnswerSecondsLeft(gs);
			// Before any card has been shown, the full answer time is displayed instead of the
			// time left.
			if (!uiHandler.EverShownCard) {
				seconds = uiHandler.GetAnswerSeconds(gs, currentGame);
			}
			
			// Cheesy way!!
			int intSeconds = (int)seconds;
			// While more than five seconds remain, the sound marker resets to 5. Whenever the
			// truncated value of seconds - 0.1 drops below the marker, one sound plays and the
			// marker follows it. At 3.5 seconds, 3.4 truncates to 3, so CountdownSecond plays; at
			// 0.05 seconds, -0.05 truncates to 0, so CountdownFinished plays.
			if (intSeconds > 5) {
				lastSoundTime = 5;
			}
			int lastSeconds = (int)(seconds-0.1f);
			if (lastSeconds < lastSoundTime) {
				IAudioService audio = gs.fact.GetInstance<IAudioService>();
				if (lastSeconds >= 1 && lastSeconds <= 3) {
					audio.PlaySound(gs, "CountdownSecond", 1, 1f);
				} else if (lastSeconds == 0) {
					audio.PlaySound(gs, "CountdownFinished", 1, 1f);
				}
				lastSoundTime = lastSeconds;
			}
			
			// Clearing ShowingAnswerCountdown makes the timeout answer fire only once.
			if (seconds <= 0 && uiHandler.ShowingAnswerCountdown) {
				uiHandler.AnswerSecondsLeft = 0;
				uiHandler.SelectAnswer(gs, -1);
				uiHandler.ShowingAnswerCountdown = false;
			}
			if (seconds < 0) {
				seconds = 0;
			}
			
			int points = scgs.GetPoints(gs, currentGame);
			ShowScoreboard(seconds, currentStatus.Runs, currentStatus.Inning, currentStatus.Outs, points);
		} catch (Exception e) {
			gotException = true;
			Debug.Log("EXC: " + e.Message + " -- " + e.StackTrace);
		}
	}
	
	private void ShowScoreboard(double time, int runs, int innings, int outs, int points)
	{
		if (gs.fact == null) {
			return;
		}

		// Keep track of whether or not the correct scoreboard is showing...
		time = (int)time;
		if (time == oldtime && runs == oldruns && innings == oldinnings && outs == oldouts && points == oldpoints) {
		}
		oldtime = (int) time;
		oldruns = runs;
		oldinnings = innings;
		oldouts = outs;
		oldpoints = points;

		string timePart = ":";
		if (time < 0) {
			time = 0;
		}
		// Seconds print with two digits after a colon, so 7 gives ":07". An inning above 3 is
		// shown as inning 3 with 3 outs.
		if (time < 10) {
			timePart += "0";
		}
		timePart += time.ToString();
		
		if (innings > 3) {
			innings = 3;
			outs = 3;
		}
		SetText("TimeText", timePart);
		SetText("RunsText", runs.ToString());
		SetText("InningText", innings.ToString());
		SetText("OutsText", outs.ToString());
		SetText("PointsText", StrUtils.PrintCommaValue(points));
		SetText("ResolutionText", ScreenInfo.width + "x" + ScreenInfo.height);
	}

	private void CalcShiftHeight()
	{
		if (shiftHeight != 0) {
			return;
		}
		GameObject parentObj = GameObject.Find("UIRootScoreboard");
		if (parentObj == null) {
			return;
		}
		UISprite background = GameObjectUtils.GetComponentNamed<UISprite>(parentObj, "Background");
		if (background == null) {
			return;
		}

		BaseUIGen util = new BaseUIGen();
		float topHeight = util.GetTopUIBarHeight(gs) - 5*UITools.SC(gs);
		topHeight = 0;
		// The shift is the distance from the background's top edge to half the screen height. It
		// is cached once it is non-zero.
		shiftHeight = (int)(ScreenInfo.height/2 - topHeight - background.transform.localPosition.y - (background.transform.localScale.y/2));
	}

	public void ShiftUp()
	{
		// This runs once. If the height is still 0 at that point, ShiftScoreboard does nothing and
		// later calls do not retry.
		if (isShiftedUp) {
			return;
		}
		CalcShiftHeight();
		ShiftScoreboard(shiftHeight);
		isShiftedUp = true;
		ShowTopName(false);
	}

	private void ShowTopName(bool val)
	{
		UITools.SetActive("UIRootTopBar", "SluggerTopName", val);
	}

	public void ShiftDown()
	{
	}

	private void ShiftScoreboard(int shift)
	{
		if (shift == 0) {
			return;
		}
		GameObject parentObj = GameObject.Find("UIRootScoreboard");
		if (parentObj == null) {
			return;
		}
		UIWidget[] widgets = parentObj.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget wdg in widgets) {
			Vector3 v = wdg.transform.localPosition;
			wdg.transform.localPosition = new Vector3(v.x, v.y+shift, v.z);
			wdg.MakePixelPerfect();
		}
	}
}
