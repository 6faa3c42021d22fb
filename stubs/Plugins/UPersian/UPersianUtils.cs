// Stand-in for UPersian (RTL text for Unity UI, not available from a registry here): RtlFix, done by the ArabicSupport stand-in's fixer with diacritics kept.
using ArabicSupport;

namespace UPersian.Utils
{
    public static class UPersianUtils
    {
        public static string RtlFix(this string str) { return ArabicFixer.Fix(str, true, false); }
    }
}
