// Stand-in for ArabicSupport (Konash's Arabic fixer for Unity, not available from a registry here): shapes Arabic/Persian letters into their presentation forms and orders the text for left-to-right display.
using System.Collections.Generic;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        // letter, its isolated presentation form, number of forms that follow it in order
        // (isolated, final, initial, medial): 4 joins both sides, 2 joins only the letter before, 1 joins none.
        static readonly int[,] Table = {
            {0x0621,0xFE80,1},{0x0622,0xFE81,2},{0x0623,0xFE83,2},{0x0624,0xFE85,2},{0x0625,0xFE87,2},{0x0626,0xFE89,4},
            {0x0627,0xFE8D,2},{0x0628,0xFE8F,4},{0x0629,0xFE93,2},{0x062A,0xFE95,4},{0x062B,0xFE99,4},{0x062C,0xFE9D,4},
            {0x062D,0xFEA1,4},{0x062E,0xFEA5,4},{0x062F,0xFEA9,2},{0x0630,0xFEAB,2},{0x0631,0xFEAD,2},{0x0632,0xFEAF,2},
            {0x0633,0xFEB1,4},{0x0634,0xFEB5,4},{0x0635,0xFEB9,4},{0x0636,0xFEBD,4},{0x0637,0xFEC1,4},{0x0638,0xFEC5,4},
            {0x0639,0xFEC9,4},{0x063A,0xFECD,4},{0x0641,0xFED1,4},{0x0642,0xFED5,4},{0x0643,0xFED9,4},{0x0644,0xFEDD,4},
            {0x0645,0xFEE1,4},{0x0646,0xFEE5,4},{0x0647,0xFEE9,4},{0x0648,0xFEED,2},{0x0649,0xFEEF,2},{0x064A,0xFEF1,4},
            {0x067E,0xFB56,4},{0x0686,0xFB7A,4},{0x0698,0xFB8A,2},{0x06A9,0xFB8E,4},{0x06AF,0xFB92,4},{0x06CC,0xFBFC,4},
        };
        // lam followed by one of these alefs becomes one ligature (isolated form; final form is the next code)
        static readonly Dictionary<char, char> LamAlef = new Dictionary<char, char> { { '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' } };
        static readonly Dictionary<char, KeyValuePair<char, int>> Forms = new Dictionary<char, KeyValuePair<char, int>>();
        const char Lam = '\u0644', Tatweel = '\u0640';
        const string Mirrored = "()[]{}<>«»";

        static ArabicFixer()
        {
            for (int i = 0; i < Table.GetLength(0); i++) Forms[(char)Table[i, 0]] = new KeyValuePair<char, int>((char)Table[i, 1], Table[i, 2]);
        }

        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str)) return str;
            var sb = new StringBuilder();
            int start = 0;
            for (int i = 0; i <= str.Length; i++)
            {
                if (i < str.Length && str[i] != '\n' && str[i] != '\r') continue;
                sb.Append(FixLine(str.Substring(start, i - start), showTashkeel, useHinduNumbers));
                if (i < str.Length) sb.Append(str[i]);
                start = i + 1;
            }
            return sb.ToString();
        }

        static bool IsMark(char c) { return (c >= '\u064B' && c <= '\u065F') || c == '\u0670'; }
        static bool IsRtl(char c) { return ((c >= '\u0600' && c <= '\u06FF') || (c >= '\u0750' && c <= '\u077F') || (c >= '\uFB50' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF')) && !IsDigit(c) && !IsMark(c); }
        static bool IsDigit(char c) { return char.IsDigit(c); }
        static bool JoinsAfter(char c) { KeyValuePair<char, int> f; return c == Tatweel || (Forms.TryGetValue(c, out f) && f.Value == 4); }
        static bool JoinsBefore(char c) { KeyValuePair<char, int> f; return c == Tatweel || (Forms.TryGetValue(c, out f) && f.Value > 1); }

        // One line: letters get their contextual forms, then the line is reversed for left-to-right
        // display, with runs of Latin letters and digits (and what lies between them) kept in order.
        // A line without right-to-left letters is left as it is.
        static string FixLine(string line, bool showTashkeel, bool useHinduNumbers)
        {
            var units = new List<string>();
            var ltr = new List<int>(); // 1 left-to-right, -1 right-to-left, 0 neutral
            bool anyRtl = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (IsMark(c))
                {
                    if (!showTashkeel) continue;
                    if (units.Count > 0) units[units.Count - 1] += c; else { units.Add(c.ToString()); ltr.Add(0); }
                    continue;
                }
                if (useHinduNumbers && c >= '0' && c <= '9') c = (char)('\u0660' + (c - '0'));
                int p = i - 1, n = i + 1;
                while (p >= 0 && IsMark(line[p])) p--;
                while (n < line.Length && IsMark(line[n])) n++;
                char prev = p >= 0 ? line[p] : '\0', next = n < line.Length ? line[n] : '\0';
                bool joinPrev = JoinsBefore(c) && JoinsAfter(prev);
                string unit;
                if (c == Lam && LamAlef.ContainsKey(next))
                {
                    unit = ((char)(LamAlef[next] + (joinPrev ? 1 : 0))).ToString();
                    i = n;
                }
                else if (Forms.ContainsKey(c))
                {
                    bool joinNext = JoinsAfter(c) && JoinsBefore(next);
                    int form = joinPrev ? (joinNext ? 3 : 1) : (joinNext ? 2 : 0);
                    unit = ((char)(Forms[c].Key + form)).ToString();
                }
                else unit = c.ToString();
                units.Add(unit);
                bool rtl = IsRtl(c);
                anyRtl |= rtl;
                ltr.Add(rtl ? -1 : char.IsLetterOrDigit(c) ? 1 : 0);
            }
            if (!anyRtl) return string.Concat(units);

            // a neutral between two left-to-right characters belongs to their run
            for (int i = 0; i < ltr.Count; i++)
            {
                if (ltr[i] != 0) continue;
                int a = i - 1, b = i;
                while (b < ltr.Count && ltr[b] == 0) b++;
                int v = a >= 0 && b < ltr.Count && ltr[a] == 1 && ltr[b] == 1 ? 1 : -1;
                for (; i < b; i++) ltr[i] = v;
                i--;
            }
            var sb = new StringBuilder();
            for (int i = units.Count - 1; i >= 0; i--)
            {
                if (ltr[i] == 1)
                {
                    int j = i;
                    while (j > 0 && ltr[j - 1] == 1) j--;
                    for (int k = j; k <= i; k++) sb.Append(units[k]);
                    i = j;
                }
                else
                {
                    string u = units[i];
                    int m = u.Length == 1 ? Mirrored.IndexOf(u[0]) : -1;
                    sb.Append(m < 0 ? u : Mirrored[m ^ 1].ToString());
                }
            }
            return sb.ToString();
        }
    }
}
