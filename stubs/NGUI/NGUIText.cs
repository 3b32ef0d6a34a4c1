// Stand-in for NGUI (NGUIText): text metrics without a font renderer. A character is half the font size wide
// (full width for CJK and other wide scripts), a line is the font size tall; colour/style tags like [ff0000] or [-] take no room.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUIText
{
    static readonly Regex sTag = new Regex(@"\G\[(?:[0-9a-fA-F]{6}(?:[0-9a-fA-F]{2})?|-|/?[a-z]{1,3})\]");

    public static Font dynamicFont;

    public static Vector2 CalculatePrintedSize(string text, int width, int fontSize)
    {
        return Size(Lines(text, width, fontSize), fontSize, 0);
    }

    static float Advance(char c, int size) { return c < 0x2E80 ? size * 0.5f : size; }

    static float Measure(string line, int size)
    {
        float w = 0f;
        for (int i = 0; i < line.Length; i++)
        {
            Match m = line[i] == '[' ? sTag.Match(line, i) : null;
            if (m != null && m.Success) { i += m.Length - 1; continue; }
            w += Advance(line[i], size);
        }
        return w;
    }

    // Splits text into printed lines no wider than width (0 or less: no wrapping), breaking at the last space when there is one.
    internal static List<string> Lines(string text, int width, int size)
    {
        List<string> lines = new List<string>();
        StringBuilder sb = new StringBuilder();
        float w = 0f;
        int space = -1;
        text = text ?? "";
        for (int i = 0; i < text.Length; i++)
        {
            char c = text[i];
            if (c == '\n') { lines.Add(sb.ToString()); sb.Length = 0; w = 0f; space = -1; continue; }
            Match m = c == '[' ? sTag.Match(text, i) : null;
            if (m != null && m.Success) { sb.Append(m.Value); i += m.Length - 1; continue; }
            float a = Advance(c, size);
            if (width > 0 && w + a > width && sb.Length > 0)
            {
                if (space > 0)
                {
                    lines.Add(sb.ToString(0, space));
                    string rest = sb.ToString(space + 1, sb.Length - space - 1);
                    sb.Length = 0; sb.Append(rest); w = Measure(rest, size);
                }
                else { lines.Add(sb.ToString()); sb.Length = 0; w = 0f; }
                space = -1;
            }
            if (c == ' ') space = sb.Length;
            sb.Append(c);
            w += a;
        }
        lines.Add(sb.ToString());
        return lines;
    }

    internal static Vector2 Size(List<string> lines, int size, int spacingY)
    {
        float w = 0f;
        foreach (string l in lines) w = Mathf.Max(w, Measure(l, size));
        return lines.Count == 0 ? Vector2.zero : new Vector2(w, lines.Count * size + (lines.Count - 1) * spacingY);
    }
}
