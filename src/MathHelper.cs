using System.Globalization;
using System.Text;

public static class MathHelper
{
    /// <summary>
    /// 1234567 -> "1,234,567".
    /// </summary>
    public static string GetStringWithComma(int number)
    {
        return number.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "mm:ss", or "h:mm:ss" from an hour on; below zero counts as zero.
    /// </summary>
    public static string GetTimeString(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }

        int hours = seconds / 3600;
        int minutes = seconds / 60 % 60;
        int secs = seconds % 60;
        if (hours > 0)
        {
            return hours + ":" + minutes.ToString("00") + ":" + secs.ToString("00");
        }

        return minutes.ToString("00") + ":" + secs.ToString("00");
    }

    /// <summary>
    /// Breaks at spaces into lines of at most perLine characters; a longer word keeps a line of
    /// its own.
    /// </summary>
    public static string BreakIntoLines(string text, int perLine)
    {
        StringBuilder result = new StringBuilder();
        int lineLength = 0;
        foreach (string word in text.Split(' '))
        {
            if (lineLength > 0 && lineLength + 1 + word.Length > perLine)
            {
                result.Append('\n');
                lineLength = 0;
            }
            else if (lineLength > 0)
            {
                result.Append(' ');
                lineLength++;
            }

            result.Append(word);
            lineLength += word.Length;
        }

        return result.ToString();
    }

    /// <summary>
    /// Eased progress of t, clamped to 0..1, so it is 1 for every t >= 1.
    /// </summary>
    public static float GetEaseFlow(float t, GalvelioEaseMode mode)
    {
        if (t < 0f)
        {
            t = 0f;
        }
        else if (t > 1f)
        {
            t = 1f;
        }

        // CubicInOut, the only mode.
        if (t < 0.5f)
        {
            return 4f * t * t * t;
        }

        float f = 2f - 2f * t;
        return 1f - f * f * f / 2f;
    }
}
