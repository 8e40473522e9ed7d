/*
 * Implements the shared screen service for Unity and NGUI. A screen named X is the scene object
 * UIRootX; it is shown and hidden by activating it, and faded with a TweenAlpha lasting FadeTime.
 * The protected overrides supply the Unity side of the base ScreenService. The class keeps the
 * first GameState it is given, so the fade-out callback, which receives only the tween, can still
 * call SetShowing. Showing screen data or removing all screens also asks the card game UI handler
 * to redraw the client UI.
 */
using System.Collections.Generic;
using Domain;
using Services;
using Common;
using UnityEngine;

public class UnityScreenService : Services.ScreenService<GameObject>
{
    /// <summary>
    /// Set by SetGS from the first non-null state passed in and never replaced afterwards;
    /// onFinishFadeOut depends on it.
    /// </summary>
    private GameState _gs;
    public UnityScreenService()
	{
	}

    private void SetGS( GameState gs )
    {
        if ( _gs == null )
            _gs = gs;
    }

    /// <summary>
    /// A new list of the same four names is built on every call.
    /// </summary>
    public override IList<string> GetNonScreenUIList(GameState gs)
    {
        List<string> list = new List<string>();
        list.Add("Scoreboard");
        list.Add("Points");
        list.Add("CardQuestions");
        list.Add("TopBar");
        return list;
    }

    /// <summary>
    /// No screen is exempt from removal; an empty list is returned each time.
    /// </summary>
    public override IList<string> GetNeverRemoveList(GameState gs)
    {
        List<string> list = new List<string>();
        return list;
    }

    public override void SetText(GameState gs, string screenName, string fieldName, string text)
    {
        GameObject screen = FindObjectByName(gs, screenName);
        if (screen == null) return;
        // A missing screen or label is silently ignored.
        UILabel txt = GameObjectUtils.GetComponentNamed<UILabel>(screen, fieldName);
        if (txt == null) return;
        txt.text = text;
        txt.MakePixelPerfect();
    }

    public override string GetText(GameState gs, string screenName, string fieldName)
    {
        GameObject screen = FindObjectByName(gs, screenName);
        if (screen == null) return string.Empty;
        GameObject obj = GameObjectUtils.FindChild(screen, fieldName);
        if (obj == null) return string.Empty;
        
        // An input shows its InitialText in the label as a placeholder. For example, if
        // InitialText is Name and the label still reads Name, the result is empty, so an untouched
        // field reads as blank.
        UIInput input = GameObjectUtils.GetComponentNamed<UIInput>(obj, fieldName);
        string initText = string.Empty;
        if (input != null) initText = input.InitialText;

        UILabel lbl = GameObjectUtils.GetComponentNamed <UILabel>(screen, fieldName );
        if (lbl == null) return string.Empty;
        if (lbl.text == initText) return string.Empty;
        return lbl.text;
    }

    protected override void InnerShowScreenData(GameState gs, GameObject screen, object data)
    {
        if (gs == null || screen == null) return;

        ScreenHandler[] handlers = screen.GetComponentsInChildren<ScreenHandler>();
        if (handlers != null)
        {
            foreach (ScreenHandler handler in handlers)
            {
                handler.ShowData(data);
            }
        }

        // Panels are refreshed only after every handler has filled in its data, so the new content
        // gets redrawn.
        UIPanel[] panels = screen.GetComponentsInChildren<UIPanel>();
        foreach (UIPanel panel in panels)
        {
            panel.Refresh();
        }

        RemoveGameBackground(gs);
    }

    private void RemoveGameBackground(GameState gs)
    {
        if (gs.fact == null) return;
        Services.CardGame.CardGameUIHandler handler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        if (handler == null) return;
        handler.ShowClientUI(gs);
    }

    public override void OnRemoveAllScreens(GameState gs)
    {
        if (gs.fact == null) return;
        Services.CardGame.CardGameUIHandler handler = gs.fact.GetInstance<Services.CardGame.CardGameUIHandler>();
        if (handler == null) return;
        handler.ShowClientUI(gs);
    }

    protected override void SetShowing(GameState gs, GameObject obj, bool val)
    {
        SetGS(gs);

        if (obj == null) return;
        // Showing resets each panel's alpha to 1, because a finished fade-out leaves it at 0 and
        // the screen would otherwise stay invisible.
        NGUITools.SetActive(obj, val);
        if ( val == true )
        {
            IList<UIPanel> panels = GameObjectUtils.GetComponents<UIPanel>(obj);
            if ( panels != null )
            {
                foreach ( UIPanel panel in panels )
                    panel.alpha = 1;
            }
        }
    }

    protected override GameObject FindObjectByName(GameState gs, string name)
    {
        SetGS(gs);
        if (string.IsNullOrEmpty(name)) return null;
        return GameObject.Find("UIRoot" + name);
    }

    protected override string GetObjectName(GameState gs, GameObject obj)
    {
        SetGS(gs);
        if (obj == null) return string.Empty;
        return obj.name;
    }

    protected override void FadeOut(GameState gs, GameObject obj)
    {
        SetGS(gs);
        if (obj == null) return;
        // Fades alpha from 1 to 0. The object is deactivated only when the tween finishes, through
        // onFinishFadeOut.
        TweenAlpha tween = UITweener.Begin<TweenAlpha>(obj, FadeTime);
        tween.onFinished = new UITweener.OnFinished(onFinishFadeOut);
        tween.from = 1f;
        tween.to = 0f;
    }

    protected virtual void onFinishFadeOut(UITweener tween)
    {
        if (tween.gameObject != null)
        {
            SetShowing(_gs, tween.gameObject, false);
        }
    }

    protected override void FadeIn(GameState gs, GameObject obj)
    {
        SetGS(gs);
        if (obj == null) return;

        // The object is activated before the tween starts, so the fade from 0 to 1 can be seen.
        SetShowing(gs, obj, true);

        TweenAlpha tween = UITweener.Begin<TweenAlpha>(obj, FadeTime);
        tween.onFinished = new UITweener.OnFinished(onFinishFadeIn);
        tween.from = 0f;
        tween.to = 1f;
    }


    /// <summary>
    /// Nothing happens at the end of a fade-in; subclasses can override this.
    /// </summary>
    protected virtual void onFinishFadeIn(UITweener tween)
    {
    }

}
