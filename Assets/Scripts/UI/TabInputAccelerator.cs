using Domain;
using System;
using UnityEngine;

public class TabInputAccelerator : BaseBehaviour
{
	private bool isPressingKey = false;

	public TabInputAccelerator() {}

	// Use this for initialization
	private void Start()
	{}

	private void Update()
	{
		// after implementing this and not having to worry about how it looked it make sense to
		// allow for unnatural orderings of the UI input controls via tab key;
		// perhaps output a custom field or an attribute to the tag of the components;

		bool pressingKey = false;
		if (Input.GetKeyDown(KeyCode.Tab))
			pressingKey = true;

		if (!pressingKey)
		{
			isPressingKey = false;
			return;
		}

		// only want to fire once per tap;
		if (isPressingKey)
			return;

		GameObject root = GameObjectUtils.GetRoot(this.gameObject);
		if (root == null)
			return;

		System.Collections.Generic.IList<UIInput> inputs = GameObjectUtils.GetComponents<UIInput>(root);
		if (inputs == null || inputs.Count < 1)
			return;

		// This stays -1 when no input is selected, so the increment below picks the first input.
		int index = -1;
		UIInput input = null;
		for (int i = 0; i < inputs.Count; i++)
		{
			GameObject g = inputs[i].gameObject;
			if (UICamera.selectedObject == g)
				index = i;
		}
		// A lone input that is already selected has nothing to move to.
		if (inputs.Count == 1 && index >= 0)	// guessing there are no other input types;
			return;	// no point of hitting tab with 1 input control;

		// now find the next input;
		index++;
		// This wraps past the last input back to the first; with 3 inputs, 2 becomes 0.
		index %= inputs.Count;
		input = inputs[index];
		if (input != null)
			input.selected = true;
	}
}
