/*
 * Overrides the base snippet's module key to return the fixed key "DPBase".
 */
using DRATEREX.Base.Language;

public class DPBaseLanguageTextSnippetParentsLock : DPBaseLanguageTextSnippet
{
    protected override string GetModuleKey()
    {
        return "DPBase";
    }
}
