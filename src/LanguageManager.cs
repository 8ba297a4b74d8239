using UnityEngine;

using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Lazy singleton mapping text tags to translated strings, loaded from a Resources text file per
/// language.
/// </summary>
public class LanguageManager
{
	private Dictionary<string, string> mEntries;
	private SystemLanguage mCurrentLanguage;
	
	// singleton stuff
	private static LanguageManager mInstance = null;
	private LanguageManager() {
		mEntries = new Dictionary<string, string>();
	}
	public static LanguageManager getInstance() {
		if (mInstance == null) {
			mInstance = new LanguageManager();
		}
		return mInstance;
	}
	
	//
	// Public
	//
	
	// method which will be called once at the start
	public bool init() {
		setLanguage(Application.systemLanguage);
		return true;
	}
	
	// sets the current language
	public void setLanguage(SystemLanguage language) {
		mCurrentLanguage = language;
		
		TextAsset file = (TextAsset)Resources.Load("languages/" + language.ToString());
		// Falls back to English. If the English file is also missing, file.text throws.
		if (file == null) {	// language not supported by game, we set it to english
			mCurrentLanguage = SystemLanguage.English;
			file = (TextAsset)Resources.Load("languages/" + mCurrentLanguage.ToString());
		}
		StringReader reader = new StringReader(file.text);
		string line = null;
		while ((line = reader.ReadLine()) != null) {
			// Splits at the first colon: "ok:OK" gives tag "ok" and text "OK". Later colons stay
			// in the text.
			int pos = line.IndexOf(':');
			if (pos < 0)
				continue;
			string tag = line.Substring(0, pos);
			string text = line.Substring(pos + 1);
			// Entries are never cleared, so tags missing from a newly set language keep their
			// earlier text.
			mEntries[tag] = text;
		}
	}
	
	public string getText(string tag) {
		if (mEntries.ContainsKey(tag)) {
			return mEntries[tag];
		}
		// Unknown tags show as "<tag>", so gaps are visible on screen.
		return "<" + tag + ">";
	}
}
