// Stand-in for Easy Save 2's file format (library not available here): files of "tag<TAB>value" lines, values as culture-invariant text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

internal static class ES2Store
{
    public struct Entry
    {
        public string Tag, Value;
        public Entry(string tag, string value) { Tag = tag; Value = value; }
    }

    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // The file that holds a key: the key with every character outside [A-Za-z0-9_.-] written as %XX (UTF-8 bytes).
    public static string PathOf(string key)
    {
        var sb = new StringBuilder();
        foreach (byte b in Encoding.UTF8.GetBytes(key ?? ""))
        {
            char c = (char)b;
            if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9') || c == '_' || c == '-' || (c == '.' && sb.Length > 0))
                sb.Append(c);
            else
                sb.Append('%').Append(((int)b).ToString("X2", Inv));
        }
        return Path.Combine(Application.persistentDataPath, sb.ToString() + ".txt");
    }

    public static List<Entry> ReadAll(string key)
    {
        string path = PathOf(key);
        if (!File.Exists(path)) throw new ES2KeyNotFoundException("ES2: no data saved with the key '" + key + "'.");
        var list = new List<Entry>();
        foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
        {
            if (line.Length == 0) continue;
            int tab = line.IndexOf('\t');
            if (tab < 0) continue;
            list.Add(new Entry(Unescape(line.Substring(0, tab)), Unescape(line.Substring(tab + 1))));
        }
        return list;
    }

    public static string ReadTag(string key, string tag)
    {
        foreach (Entry e in ReadAll(key))
            if (e.Tag == tag) return e.Value;
        throw new ES2KeyNotFoundException(tag.Length == 0
            ? "ES2: no value saved with the key '" + key + "'."
            : "ES2: no tag '" + tag + "' in the data saved with the key '" + key + "'.");
    }

    // Writes the entries; with merge, tags already in the file that were not rewritten are kept.
    public static void WriteTags(string key, IList<Entry> entries, bool merge)
    {
        var all = new List<Entry>();
        if (merge && File.Exists(PathOf(key)))
            foreach (Entry old in ReadAll(key))
            {
                bool replaced = false;
                foreach (Entry e in entries) if (e.Tag == old.Tag) { replaced = true; break; }
                if (!replaced) all.Add(old);
            }
        all.AddRange(entries);
        var sb = new StringBuilder();
        foreach (Entry e in all) sb.Append(Escape(e.Tag)).Append('\t').Append(Escape(e.Value)).Append('\n');
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), sb.ToString(), new UTF8Encoding(false));
    }

    public static string Format(object value, Type type)
    {
        if (value == null) return "";
        if (value is string s) return s;
        if (value is bool b) return b ? "true" : "false";
        if (value is float f) return f.ToString("R", Inv);
        if (value is double d) return d.ToString("R", Inv);
        if (value is Enum) return Convert.ToInt64(value, Inv).ToString(Inv);
        if (value is Color c) return string.Join(",", F(c.r), F(c.g), F(c.b), F(c.a));
        if (value is IConvertible conv && value.GetType().IsPrimitive) return conv.ToString(Inv);
        // Only strings, bools, enums, Color and primitives are handled here. Easy Save 2 itself
        // also saves types such as Vector3, arrays and lists, which this stub rejects.
        throw new NotSupportedException("ES2 stand-in cannot save values of type " + type.FullName + ".");
    }

    public static object Parse(string text, Type type, string key)
    {
        try
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type.IsEnum)
            {
                long n;
                return long.TryParse(text, NumberStyles.Integer, Inv, out n) ? Enum.ToObject(type, n) : Enum.Parse(type, text);
            }
            if (type == typeof(Color))
            {
                string[] p = text.Split(',');
                return new Color(P(p[0]), P(p[1]), P(p[2]), P(p[3]));
            }
            if (type.IsPrimitive) return Convert.ChangeType(text, type, Inv);
        }
        catch (Exception ex) when (ex is FormatException || ex is OverflowException || ex is IndexOutOfRangeException || ex is ArgumentException)
        {
            throw new FormatException("ES2: the data saved with the key '" + key + "' is not a " + type.Name + ": '" + text + "'.", ex);
        }
        throw new NotSupportedException("ES2 stand-in cannot load values of type " + type.FullName + ".");
    }

    static string F(float v) { return v.ToString("R", Inv); }
    static float P(string s) { return float.Parse(s, NumberStyles.Float, Inv); }

    static string Escape(string s)
    {
        return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
    }

    static string Unescape(string s)
    {
        if (s.IndexOf('\\') < 0) return s;
        var sb = new StringBuilder();
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
            char n = s[++i];
            sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
        }
        return sb.ToString();
    }
}
