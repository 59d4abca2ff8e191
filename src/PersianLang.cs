using System.Collections.Generic;
using System.Text;

/// <summary>
/// Turns Persian/Arabic text into the joined letter forms a plain text view can show, in display
/// order (right to left reversed, as the game's own literals are stored); each line on its own.
/// </summary>
public class PersianLang
{
    static PersianLang _refrence;
    public static PersianLang Instance
    {
        get
        {
            if (_refrence == null)
            {
                _refrence = new PersianLang();
            }

            return _refrence;
        }
    }

    /// <summary>
    /// Letter -> isolated, final, then initial and medial forms for letters that join forward.
    /// </summary>
    readonly Dictionary<char, char[]> _forms = new Dictionary<char, char[]>();

    PersianLang()
    {
        // U+0621..U+064A (without U+063B..U+0640) take consecutive forms from U+FE80: hamza one,
        // the letters that never join forward two, the others four.
        const string twoForms = "\u0622\u0623\u0624\u0625\u0627\u0629\u062F\u0630\u0631\u0632\u0648\u0649";
        char form = '\uFE80';
        for (char c = '\u0621'; c <= '\u064A'; c++)
        {
            if (c > '\u063A' && c < '\u0641')
            {
                continue;
            }

            int count = c == '\u0621' ? 1 : twoForms.IndexOf(c) >= 0 ? 2 : 4;
            add(c, form, count);
            form = (char)(form + count);
        }

        add('\u067E', '\uFB56', 4); // peh
        add('\u0686', '\uFB7A', 4); // tcheh
        add('\u0698', '\uFB8A', 2); // jeh
        add('\u06A9', '\uFB8E', 4); // keheh
        add('\u06AF', '\uFB92', 4); // gaf
        add('\u06CC', '\uFBFC', 4); // farsi yeh
    }

    void add(char letter, char first, int count)
    {
        char[] forms = new char[count];
        for (int i = 0; i < count; i++)
        {
            forms[i] = (char)(first + i);
        }

        _forms[letter] = forms;
    }

    public string GetText(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        string[] lines = text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i] = toDisplayOrder(shape(lines[i]));
        }

        return string.Join("\n", lines);
    }

    string shape(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            char[] forms;
            if (!_forms.TryGetValue(c, out forms))
            {
                result.Append(c);
                continue;
            }

            int prev = neighbour(text, i, -1);
            bool joinsPrev = forms.Length > 1 && prev >= 0 && joinsForward(text[prev]);

            // Lam followed by an alef becomes one lam-alef letter, which never joins forward.
            int next = neighbour(text, i, 1);
            int lamAlef = c == '\u0644' && next >= 0 ? "\u0622\u0623\u0625\u0627".IndexOf(text[next]) : -1;
            if (lamAlef >= 0)
            {
                result.Append((char)(0xFEF5 + lamAlef * 2 + (joinsPrev ? 1 : 0)));
                i = next;
                continue;
            }

            bool joinsNext = forms.Length == 4 && next >= 0 && joinsBack(text[next]);
            if (joinsNext)
            {
                result.Append(forms[joinsPrev ? 3 : 2]);
            }
            else
            {
                result.Append(forms[joinsPrev ? 1 : 0]);
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// Index of the nearest character in direction step that is not a vowel mark, or -1.
    /// </summary>
    static int neighbour(string text, int index, int step)
    {
        for (int i = index + step; i >= 0 && i < text.Length; i += step)
        {
            char c = text[i];
            if (!(c >= '\u064B' && c <= '\u065F') && c != '\u0670')
            {
                return i;
            }
        }

        return -1;
    }

    bool joinsForward(char c)
    {
        char[] forms;
        return c == '\u0640' || (_forms.TryGetValue(c, out forms) && forms.Length == 4);
    }

    bool joinsBack(char c)
    {
        char[] forms;
        return c == '\u0640' || (_forms.TryGetValue(c, out forms) && forms.Length > 1);
    }

    /// <summary>
    /// Reverses the line, but runs of left-to-right characters (Latin letters, digits and what lies
    /// between them) keep their own order.
    /// </summary>
    static string toDisplayOrder(string text)
    {
        StringBuilder result = new StringBuilder(text.Length);
        int i = text.Length - 1;
        while (i >= 0)
        {
            if (!isLeftToRight(text[i]))
            {
                result.Append(text[i]);
                i--;
                continue;
            }

            int start = i;
            for (int j = i - 1; j >= 0 && !isRightToLeft(text[j]); j--)
            {
                if (isLeftToRight(text[j]))
                {
                    start = j;
                }
            }

            result.Append(text, start, i - start + 1);
            i = start - 1;
        }

        return result.ToString();
    }

    static bool isRightToLeft(char c)
    {
        return char.IsLetter(c) && ((c >= '\u0600' && c <= '\u06FF') || (c >= '\uFB50' && c <= '\uFEFF'));
    }

    static bool isLeftToRight(char c)
    {
        return char.IsLetterOrDigit(c) && !isRightToLeft(c);
    }
}
