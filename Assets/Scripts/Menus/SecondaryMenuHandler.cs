/*
 * Names the SecondaryMenu screen for the base class lookups; it shows no data.
 */
using UnityEngine;
using Services;
using Domain;
using Common;

public class SecondaryMenuHandler : ScreenHandler
{
	public override string GetScreenName()
	{
		return "SecondaryMenu";
	}

	public override void ShowData(object obj=null)
	{
	}
}
