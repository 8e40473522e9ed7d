using System;
using System.Collections.Generic;

using UnityEngine;

using Domain;

using Common;

public abstract class StringPageScreenHandler : PageScreenHandler
{
    protected abstract string GetDataString();

    protected virtual string GetTextFieldName()
    {
        return "TextField"; // need to ensure this is defined on the prefab
    }

    public override void ShowData(object dat = null)
    {
        ShowDataPage(0);
    }

    protected virtual int GetLineWidth()
    {
        return 20;
    }

    public override void ShowDataPage(int startPos)
    {
        // Clear the text and reset paging first, so every early return below leaves a blank page
        // with no stale page count.
        SetText(GetTextFieldName(), string.Empty);

        MaxNum = 0;
        NumPerPage = 1;
        ShowPrevNextButtons();

        if (BaseBehaviour.gs == null) return;

        string dataStr = GetDataString();
        if (dataStr == null) return;

        // remove CRs
        dataStr = dataStr.Replace("\r", string.Empty);

        // get tips broken up into pieces
        var tips = StrUtils.SplitOnString(dataStr, "\n\n");
        // CRs are stripped first so CRLF text also splits on blank lines; each
        // blank-line-separated block becomes one page.
        IList<string> tipPieces = new List<string>(tips);

        MaxNum = tipPieces.Count;
        if (MaxNum < 1) return;

        // Clamp to a valid page, e.g. with 3 pages a startPos of 5 shows page 2 and -1 shows page
        // 0.
        if (startPos < 0) startPos = 0;
        if (startPos >= tipPieces.Count) startPos = tipPieces.Count - 1;

        // now add spaces to the text to cause it to be spread out vertically
        string tipStr = tipPieces[startPos];

        tipStr = Common.StrUtils.InsertCharAtIntervals(tipStr, GetLineWidth(), ' ', '\n');

        SetText(GetTextFieldName(), tipStr);

        // so the hyperlink text wraps
        GameObject parent = GetParent();
        var labelObj = GameObjectUtils.GetComponentNamed<UILabel>(parent, GetTextFieldName());
        if (labelObj != null)
        {
            labelObj.multiLine = true;
            labelObj.maxLineCount = 10;
            labelObj.shrinkToFit = true;
            labelObj.MakePixelPerfect();
        }

        // Set StartPos only after the page is shown, then refresh the buttons against the new
        // MaxNum.
        StartPos = startPos;
        ShowPrevNextButtons();
    }
}
