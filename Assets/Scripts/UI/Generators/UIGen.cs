using Domain;
using System;
using UnityEngine;
using System.Reflection;
using System.Collections.Generic;

public class UIGen
{
	public UIGen() {}

	public void CreateUIScreens(GameState gs)
	{
		if (gs == null || gs.settings == null)
			return;

		// new V 0.0.5 - 10/9/2012 CreateUIList -> GenUIList;
		// test that call through reflection instead of a giant clunky switch statement;
		string clazz = gs.settings.Find("GamePrefix") + "GenUIList";
		GenUIList list = null;
		Assembly assembly = typeof(GenUIList).Assembly;
		Type type = null;
		try
        {
        	type = assembly.GetType(clazz);
            if (type != null)
            	list = Activator.CreateInstance(type) as GenUIList;
        }
        catch (Exception e)
        {
			Debug.Log("Failed to create UI list: " + e.Message);
        }
		if (list == null)
			return; // ERROR!!!;

		// which UI element to create and which xml to use in parallel;
		IDictionary<string, string> d = list.GetGenList(gs);
		if (d == null)
			return;	// ERROR!!;
		
		// name of the game layer where the 3d models are/will be placed so ui is created in right place;
		string gameLayer = gs.settings.Find("UILayerName");

		foreach(string e in d.Keys)
		{
			string xmlFile = d[e];
			if (string.IsNullOrEmpty(xmlFile))
				continue;	// STRICTLY CODE OR XML MODE W/O OVERLAP;
			// The value is a class name followed by an optional header, e.g. "default Log In"
			// gives class "default" and header "Log In"; without a header, one is made from the
			// key.
			string[] s = xmlFile.Split(' ');
			string className = s[0];
			string header = string.Empty;
			for (int i = 1; i < s.Length; i++)
			{
				if (i > 1)
					header += " ";
				header += s[i];
			}
			if (string.IsNullOrEmpty(header))
				header = Common.StrUtils.SplitOnCaps(e);

			// new V 1.9.5 - 11/12/2012;
			// if "default" is specified then we presume GenUIXXXX in the game's name space, e.g.
			// HRBaseballUIGenLogin, etc...
			if (className.ToLower() == "default")
				className = gs.settings.Find("GamePrefix") + "UIGen" + e;

			BaseUIGen gen = null;
			try
            {
            	type = assembly.GetType(className);
                if (type != null)
                	gen = Activator.CreateInstance(type) as BaseUIGen;
            }
            catch (Exception e2)
            {
				Debug.Log("Bad UI Gen: " + e2.Message);
            }
			if (gen == null)
			{
				Debug.Log("Failed to instantiate: " + xmlFile + " to create " + e + " UI");
				continue;
			}

			// new V 0.0.7 - 11/14/2012;
			GameObject obj = gen.CreateUI(gs, string.Empty + e, header, gen.GetUIHeight(gs), gen.GetUIWidth(gs), gameLayer);
			if (obj == null)
				return;	// BAD;
		}
	}
}
