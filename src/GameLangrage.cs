/*
 * Holds one shared language setting, ENGLISH until changed, which either SetLanguageType overload
 * overwrites.
 */
using System;
using System.Collections.Generic;

public partial class GameLangrage
{
	public static Dictionary<string, string> Charactor = new Dictionary<string, string>();
	public static GameLangrage.LanguageType languageType = GameLangrage.LanguageType.ENGLISH;

	public static void SetLanguageType(GameLangrage.LanguageType type)
	{
		GameLangrage.languageType = type;
	}

	public static void SetLanguageType(string lt)
	{
		// Matching is exact and case-sensitive: any other string leaves the language unchanged,
		// and a null argument throws here.
		if (lt.Equals("CHANESEJIAN"))
		{
			GameLangrage.languageType = GameLangrage.LanguageType.CHANESEJIAN;
		}
		else if (lt.Equals("CHANESEJFAN"))
		{
			GameLangrage.languageType = GameLangrage.LanguageType.CHANESEJFAN;
		}
		else if (lt.Equals("ENGLISH"))
		{
			GameLangrage.languageType = GameLangrage.LanguageType.ENGLISH;
		}
	}
}
