using UnityEngine;
using System;

using Services;
using Services.CardGame;
using Domain;
using Domain.CardGame;
using Common;
using Services.Slugger;

public class ScrollButtonHandler : BaseBehaviour
{
	// This represents how the screen scrolls... if you have the scroll button to "Up", the screen
	// moves up by this percentage...
	public float Delta = 0.4f;

	private void OnClick()
	{
		GameObject panelObj = null;
		if (transform.parent == null) {
			return;
		}
		panelObj = transform.parent.gameObject;
		if (panelObj == null) {
			return;
		}
		if (string.IsNullOrEmpty(name)) {
			return;
		}
		// The direction comes from the object name, e.g. "UpButtonHandler" becomes "up". Any other
		// name does nothing.
		string val = name.ToLower().Replace("buttonhandler", string.Empty);
		float delta = Delta;
		float xDelta = 0;
		float yDelta = 0;
		if (val.ToLower() == "down") {
			yDelta = -delta;
		} else if (val.ToLower() == "up") {
			yDelta = delta;
		} else if (val.ToLower() == "left") {
			xDelta = -delta;
		} else if (val.ToLower() == "right") {
			xDelta = delta;
		}

		if (xDelta == 0 && yDelta == 0) {
			return;
		}

		// Since the draggable panel is on a different object as the widgets we need to go
		// up a level (actually, finds child doesn't seem to work and go down...)
		if (panelObj.transform.parent != null) {
			panelObj = panelObj.transform.parent.gameObject;
		}
		UIDraggablePanel uidp = GameObjectUtils.GetComponentNamed<UIDraggablePanel>(panelObj, string.Empty);
		if (uidp == null) {
			return;
		}
		// Scroll takes one value, x if set and otherwise y. Left and down pass -Delta, e.g. -0.4.
		uidp.Scroll(xDelta != 0 ? xDelta : yDelta);
	}
}
