/*
 * Lists the supported languages; numbering starts at 1, so the default value 0 matches no
 * language.
 */
namespace DRATEREX.Base.Language
{
	public enum DPBaseLanguage
	{
		ChineseSimplified = 1,
		ChineseTraditional,
		Danish,
		Dutch,
		English,
		EnglishAU,
		EnglishGB,
		Finnish,
		French,
		German,
		Indonesian,
		Italian,
		Japanese,
		Korean,
		Portuguese,
		Russian,
		Spanish,
		Swedish,
		Turkish 
	}
}
