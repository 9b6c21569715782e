using Xunit;

public class TextMgrTests
{
	[Fact]
	public void TextIsTakenFromTheLanguageElseEnglishElseTheKey()
	{
		TextMgr.Language saved = PrefMgr.GetCurrentLanguage();
		try
		{
			PrefMgr.SetCurrentLanguage(TextMgr.Language.French);
			// No French table ships: the English text, with its argument filled in.
			Assert.Equal("Chapter 4", TextMgr.Get("MenuChap.ChapterX", 4));
			Assert.Equal("No.Such.Key", TextMgr.Get("No.Such.Key"));
		}
		finally
		{
			PrefMgr.SetCurrentLanguage(saved);
		}
	}
}
