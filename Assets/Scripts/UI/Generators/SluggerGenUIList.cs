/*
 * Produces the table of Slugger screens, keyed by screen name, with string values that each begin
 * with the word Default and mostly carry a header text after it. The override extends whatever
 * GenUIList.GetGenList returns, and each entry goes in through AddGenItem.
 */
using System.Collections.Generic;

using Domain;
using UnityEngine;

public class SluggerGenUIList : GenUIList
{
	public SluggerGenUIList() : base()
	{
		
	}
	
	/// <summary>
	/// Gets the generate list.
	/// </summary>
	/// <returns>The generate list.</returns>
	/// <param name="gs">Gs.</param>
	public override IDictionary<string, string> GetGenList (GameState gs)
	{
		// The base list is reused when present, so entries a parent adds survive unless one of the
		// keys below matches them.
		IDictionary<string, string> dict = base.GetGenList(gs);
		if (dict == null) {
			dict = new Dictionary<string, string> ();
		}
		
		// AddGenItem removes any existing entry with the same key before storing, so these values
		// win over the base list's; since none of these values is empty, every one is stored.
		AddGenItem (dict, "Scoreboard", "Default None");
		AddGenItem (dict, "TopBar", "Default None");
		AddGenItem (dict, "CardQuestions", "Default None");
		AddGenItem (dict, "ChallengeFriend", "Default Challenge a Friend!");
		AddGenItem (dict, "Login", "Default Log In");
		AddGenItem (dict, "SignUp", "Default Please Sign Up...");
		AddGenItem (dict, "ContestRules", "Default Contest Rules");
		AddGenItem (dict, "CompletedGames", "Default");
		AddGenItem (dict, "LeaderboardCategories", "Default Leader Boards");
		AddGenItem (dict, "LeaderboardSubcategories", "Default Leader Boards");
		AddGenItem (dict, "LeaderboardList", "Default Leader Boards");
		AddGenItem (dict, "OverlayAd", "Default None");
		AddGenItem (dict, "Loading", "Default None");
		AddGenItem (dict, "NewGame", "Default Select Game");
		AddGenItem (dict, "Help", "Default");
		AddGenItem (dict, "HowToPlay", "Default");
		AddGenItem (dict, "MainMenu", "Default Blank");
		AddGenItem (dict, "Message", "Default");
		AddGenItem (dict, "ContinueGame", "Default Continue Game?");
		AddGenItem (dict, "ForgotPassword", "Default Reset Password?");
		AddGenItem (dict, "LeaveApp", "Default Leaving CardSlugger");
		AddGenItem (dict, "SecondaryMenu", "Default Blank");
		AddGenItem (dict, "News", "Default News & Info");
		
		return dict;
	}
	
}
