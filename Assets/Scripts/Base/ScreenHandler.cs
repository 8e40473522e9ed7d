/*
 * Base for screen components. Each subclass names its screen, and that name picks both the scene
 * root object "UIRoot"+name and the entry used by IScreenService. Hide, SetText and GetText reach
 * that service through gs.fact. They quietly do nothing, or return an empty string, when the game
 * state or factory is missing.
 */
using UnityEngine;
using Services;

using Domain;
using Common;

public abstract class ScreenHandler : BaseBehaviour
{
	public abstract string GetScreenName();

	public virtual GameObject GetParent()
	{
		return GameObject.Find("UIRoot"+GetScreenName());
	}

	public virtual void Hide()
	{
		if (gs == null || gs.fact == null) {
			return;
		}

		IScreenService scs = gs.fact.GetInstance<IScreenService>();
		scs.RemoveScreen(gs, GetScreenName(), false);
	}

	/// <summary>
	/// Returns half the width of the root's "Background" child, read from its local scale and
	/// truncated, so a scale of 301 gives 150. Returns 0 when the root or the child is absent.
	/// </summary>
	public int CX()
	{
		GameObject parentObj = GameObject.Find("UIRoot"+GetScreenName());
		if (parentObj == null) {
			return 0;
		}
		GameObject childObj = GameObjectUtils.FindChild(parentObj, "Background");
		if (childObj == null) {
			return 0;
		}
		return (int)(childObj.transform.localScale.x / 2);
	}
	
	public int CY()
	{
		GameObject parentObj = GameObject.Find("UIRoot"+GetScreenName());
		if (parentObj == null) {
			return 0;
		}
		GameObject childObj = GameObjectUtils.FindChild(parentObj, "Background");
		if (childObj == null) {
			return 0;
		}
		return (int)(childObj.transform.localScale.y / 2);
	}

	public string GetObjectName()
	{
		if (transform == null || transform.gameObject == null || transform.gameObject.name == null) {
			return string.Empty;
		}
		return transform.gameObject.name;
	}

	public virtual void ShowData(object obj=null)
	{
	}

	public virtual void SetText(string field, string txt)
	{
		if (gs == null || gs.fact == null) {
			return;
		}
		IScreenService ss = gs.fact.GetInstance<IScreenService>();
		if (ss == null) {
			return;
		}
		ss.SetText(gs, GetScreenName(), field, txt);
	}
	
	public virtual string GetText(string field)
	{
		if (gs == null || gs.fact == null) {
			return string.Empty;
		}
		IScreenService ss = gs.fact.GetInstance<IScreenService>();
		if (ss == null) {
			return string.Empty;
		}
		return ss.GetText(gs, GetScreenName(), field);
	}
}
