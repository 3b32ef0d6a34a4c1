/*
 * Builds and reads the shared text table. InitDictory fills the simplified texts and then copies
 * them to the traditional keys, and GetCharactor adds the language's number prefix to a key before
 * looking it up.
 */
using System;
using LitJson;
using System.Collections.Generic;

public partial class GameLangrage
{
	public enum LanguageType{
		CHANESEJIAN = 0,
		CHANESEJFAN = 1,
		ENGLISH = 2
	}

	public static void InitDictory()
	{
		// The order matters. InitCNFanLanguage copies only the "1-" keys present when it runs, so
		// it must follow InitCNJianLanguage.
		InitCNJianLanguage();	
		InitCNFanLanguage();	
		InitENLanguage();
	}

	// No traditional-Chinese texts ship: each "2-" key shows the "1-" text it has.
	private static void InitCNFanLanguage()
	{
		// The keys are copied to a list first, because adding to Charactor while its key
		// collection is being enumerated would break the loop.
		foreach (string key in new List<string>(Charactor.Keys))
		{
			if (key.StartsWith("1-"))
				Charactor["2-" + key.Substring(2)] = Charactor[key];
		}
	}

	// No English texts ship: GetCharactor falls back to the "1-" text.
	private static void InitENLanguage()
	{
	}

	public static string GetCharactor(string key)
	{
		string value = string.Empty;
		if(languageType.Equals (LanguageType.CHANESEJIAN)){
			string checkKey = "1-" + key;
			if(Charactor.ContainsKey(checkKey))
				Charactor.TryGetValue(checkKey,out value);
		}
		else if(languageType.Equals (LanguageType.CHANESEJFAN)){
			string checkKey = "2-" + key;
			if(Charactor.ContainsKey(checkKey))
				Charactor.TryGetValue(checkKey,out value);
		}
		else if(languageType.Equals (LanguageType.ENGLISH)){
			string checkKey = "3-" + key;
			if(Charactor.ContainsKey(checkKey))
				Charactor.TryGetValue(checkKey,out value);
			else{
				checkKey = "1-" + key;
				Charactor.TryGetValue(checkKey,out value);
			}
		}
		return value;
	}
}
