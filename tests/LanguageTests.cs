/*
 * Sets traditional Chinese and checks that text id "8" resolves to the non-empty entry stored
 * under "1-8"; the finally block puts English back for the tests that follow.
 */
using Xunit;

public class LanguageTests
{
    [Fact]
    public void TraditionalChineseShowsTheSimplifiedText()
    {
        GameLangrage.InitDictory();
        GameLangrage.SetLanguageType(GameLangrage.LanguageType.CHANESEJFAN);
        try
        {
            Assert.Equal(GameLangrage.Charactor["1-8"], GameLangrage.GetCharactor("8"));
            Assert.NotEqual(string.Empty, GameLangrage.GetCharactor("8"));
        }
        finally
        {
            GameLangrage.SetLanguageType(GameLangrage.LanguageType.ENGLISH);
        }
    }
}
