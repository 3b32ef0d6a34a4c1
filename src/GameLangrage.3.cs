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

	public static Dictionary<string,string> Charactor;
	public static LanguageType languageType;

	public static void InitDictory()
	{
		InitCNJianLanguage();	
		InitCNFanLanguage();	
		InitENLanguage();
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
