using UnityEngine;

/// <summary>
/// A screen that shows its data a page at a time, with PrevButton and NextButton.
/// </summary>
public abstract class PageScreenHandler : ScreenHandler
{
	public int StartPos;
	public int NumPerPage = 1;
	public int MaxNum;
	public Rect PanelRect;

	public abstract void ShowDataPage(int startPos);

	/// <summary>
	/// PrevButton shows only where there is a page before, NextButton only where there is one after.
	/// </summary>
	public void ShowPrevNextButtons()
	{
		GameObject parent = GetParent();
		UITools.SetActive(parent, "PrevButton", StartPos > 0);
		// E.g. StartPos 4, NumPerPage 4, MaxNum 8: 4+4 is not below 8, so Next is hidden.
		UITools.SetActive(parent, "NextButton", StartPos + NumPerPage < MaxNum);
	}
}
