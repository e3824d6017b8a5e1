// Stand-in for the Persian text plug-in (not its maker's code): shapes Persian/Arabic letters into presentation forms and lays each line out left-to-right.
using System.Collections.Generic;
using System.Text;

public static class Fa
{
    const char Lam = '\u0644';
    const char Tatweel = '\u0640';
    const string Alefs = "\u0622\u0623\u0625\u0627";   // alef forms that make lam-alef, in ligature order
    const string RightJoining = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648";

    // letter -> forms in the order isolated, final, initial, medial (two forms for right-joining letters)
    static readonly Dictionary<char, string> forms = new Dictionary<char, string>();

    static Fa()
    {
        int p = 0xFE80;
        for (char c = '\u0621'; c <= '\u064A'; c++)
        {
            if (c > '\u063A' && c < '\u0641')
                continue;
            int n = c == '\u0621' ? 1 : RightJoining.IndexOf(c) >= 0 || c == '\u0649' ? 2 : 4;
            forms[c] = Run(p, n);
            p += n;
        }
        forms['\u0649'] = "\uFEEF\uFEF0\uFBE8\uFBE9";
        forms['\u067E'] = Run(0xFB56, 4);              // peh
        forms['\u0686'] = Run(0xFB7A, 4);              // tcheh
        forms['\u0698'] = Run(0xFB8A, 2);              // jeh
        forms['\u06AF'] = Run(0xFB92, 4);              // gaf
        forms['\u06C0'] = Run(0xFBA4, 2);              // heh with yeh above
        // as the game's converter did: keheh and Farsi yeh borrow kaf, alef maksura and yeh forms
        forms['\u06A9'] = "\uFB8E\uFB8F\uFEDB\uFEDC";
        forms['\u06CC'] = "\uFEEF\uFEF0\uFEF3\uFEF4";
    }

    static string Run(int start, int count)
    {
        var sb = new StringBuilder();
        for (int i = 0; i < count; i++)
            sb.Append((char)(start + i));
        return sb.ToString();
    }

    public static string faConvert(string text)
    {
        if (string.IsNullOrEmpty(text))
            return text;
        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string line = lines[i];
            bool cr = line.EndsWith("\r");
            if (cr)
                line = line.Substring(0, line.Length - 1);
            lines[i] = Reverse(Shape(line)) + (cr ? "\r" : "");
        }
        return string.Join("\n", lines);
    }

    static bool IsMark(char c)
    {
        return (c >= '\u064B' && c <= '\u065F') || c == '\u0670' || (c >= '\u0610' && c <= '\u061A') || (c >= '\u06D6' && c <= '\u06ED');
    }

    static bool Joins(char c)
    {
        return c == Tatweel || (forms.TryGetValue(c, out string f) && f.Length > 1);
    }

    static bool JoinsNext(char c)
    {
        return c == Tatweel || (forms.TryGetValue(c, out string f) && f.Length == 4);
    }

    // nearest letter before/after i, skipping combining marks; '\0' if none
    static char Neighbour(string s, int i, int step)
    {
        for (i += step; i >= 0 && i < s.Length; i += step)
        {
            if (!IsMark(s[i]))
                return s[i];
        }
        return '\0';
    }

    static string Shape(string s)
    {
        var sb = new StringBuilder(s.Length);
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (!forms.TryGetValue(c, out string f))
            {
                sb.Append(c);
                continue;
            }
            bool joinPrev = f.Length > 1 && JoinsNext(Neighbour(s, i, -1));
            int alef = c == Lam && i + 1 < s.Length ? Alefs.IndexOf(s[i + 1]) : -1;
            if (alef >= 0)
            {
                sb.Append((char)(0xFEF5 + 2 * alef + (joinPrev ? 1 : 0)));
                i++;
                continue;
            }
            bool joinNext = f.Length == 4 && Joins(Neighbour(s, i, 1));
            sb.Append(f[(joinPrev ? 1 : 0) + (joinNext ? 2 : 0)]);
        }
        return sb.ToString();
    }

    static bool IsRunChar(char c)
    {
        return (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z')
            || (c >= '\u0660' && c <= '\u0669') || (c >= '\u06F0' && c <= '\u06F9');
    }

    // reverses a line, keeping digit/Latin runs and letter+mark clusters in reading order
    static string Reverse(string s)
    {
        var units = new List<string>();
        int i = 0;
        while (i < s.Length)
        {
            int start = i++;
            if (IsRunChar(s[start]))
            {
                while (i < s.Length && (IsRunChar(s[i])
                    || (".,:/-".IndexOf(s[i]) >= 0 && i + 1 < s.Length && IsRunChar(s[i + 1]))))
                    i++;
            }
            else
            {
                while (i < s.Length && IsMark(s[i]))
                    i++;
            }
            string u = s.Substring(start, i - start);
            int m = u.Length == 1 ? "()[]{}<>".IndexOf(u[0]) : -1;
            units.Add(m >= 0 ? "()[]{}<>"[m ^ 1].ToString() : u);   // mirror brackets
        }
        units.Reverse();
        return string.Concat(units);
    }
}
