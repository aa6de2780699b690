// Stand-in for Localization (NGUI, a Unity UI library): the text tables of the languages, one
// table per language, and the current language. Load reads a table from a text asset (its name
// is the language) in this form, one entry per line:
//     KEY = text shown
// The first '=' separates key and text, both trimmed; "\n" in the text stands for a line break;
// blank lines and lines starting with "//" are skipped; a later line with the same key wins.
// Get returns the text of the key in the current language, or the key itself when it has none.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static readonly Dictionary<string, Dictionary<string, string>> _tables = new Dictionary<string, Dictionary<string, string>>();
	static string _language;
	static Dictionary<string, string> _current;

	/// <summary>The languages whose tables are loaded, or null when none is.</summary>
	public static string[] knownLanguages
	{
		get
		{
			if (_tables.Count == 0) return null;
			string[] names = new string[_tables.Count];
			_tables.Keys.CopyTo(names, 0);
			return names;
		}
	}

	/// <summary>The current language; setting a language whose table is loaded switches to it, any other is ignored.</summary>
	public static string language
	{
		get { return _language; }
		set
		{
			if (value != null && value != _language && _tables.ContainsKey(value)) Select(value);
		}
	}

	/// <summary>Reads the asset's table as the language of the asset's name and switches to it.</summary>
	public static void Load(TextAsset asset)
	{
		if (asset == null) return;
		string name = asset.name ?? "";
		_tables[name] = Parse(asset.text);
		Select(name);
	}

	public static string Get(string key)
	{
		if (key == null) return null;
		string text;
		if (_current != null && _current.TryGetValue(key, out text)) return text;
		return key;
	}

	static void Select(string name)
	{
		_language = name;
		_current = _tables[name];
		UILocalize[] localized = Object.FindObjectsOfType<UILocalize>();
		for (int i = 0; i < localized.Length; ++i) localized[i].OnLocalize();
	}

	static Dictionary<string, string> Parse(string text)
	{
		Dictionary<string, string> table = new Dictionary<string, string>();
		if (string.IsNullOrEmpty(text)) return table;
		string[] lines = text.Split('\n');
		for (int i = 0; i < lines.Length; ++i)
		{
			string line = lines[i].TrimEnd('\r');
			if (i == 0) line = line.TrimStart('\uFEFF');
			string trimmed = line.Trim();
			if (trimmed.Length == 0 || trimmed.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			string key = line.Substring(0, eq).Trim();
			if (key.Length == 0) continue;
			table[key] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		return table;
	}
}
