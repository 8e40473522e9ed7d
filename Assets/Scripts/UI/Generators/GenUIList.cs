using System.Collections.Generic;
using Domain;

public class GenUIList
{
    public GenUIList()
    {
    }

	/// <summary>
	/// Gets the generate list.
	/// </summary>
	/// <returns>The generate list.</returns>
	/// <param name="gs">Gs.</param>
	public virtual IDictionary<string, string> GetGenList (GameState gs)
	{
		IDictionary<string, string> dict = new Dictionary<string, string> ();
		return dict;
	}
	
	/// <summary>
	/// Adds the gen item.
	/// </summary>
	/// <param name="dict">Dict.</param>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	public void AddGenItem (IDictionary<string, string> dict, string key, string val)
	{
		// A null dictionary, empty key or empty value is silently ignored, so blank entries never
		// get stored.
		if (dict == null || string.IsNullOrEmpty (key) || string.IsNullOrEmpty (val)) {
			return;
		}
		// A duplicate key is replaced, so the last value added wins.
		if (dict.ContainsKey (key)) {
			dict.Remove(key);
		}

		dict [key] = val;
	}
}
