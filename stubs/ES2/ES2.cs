// Stand-in for Easy Save 2's ES2 static class (library not available here): one text file per key under Application.persistentDataPath.
using System;

public static class ES2
{
    public static void Save<T>(T value, string key)
    {
        ES2Store.WriteTags(key, new[] { new ES2Store.Entry("", ES2Store.Format(value, typeof(T))) }, false);
    }

    // Throws ES2KeyNotFoundException when nothing was saved under the key.
    public static T Load<T>(string key)
    {
        return (T)ES2Store.Parse(ES2Store.ReadTag(key, ""), typeof(T), key);
    }

    public static bool Exists(string key) { return System.IO.File.Exists(ES2Store.PathOf(key)); }

    public static void Delete(string key)
    {
        string path = ES2Store.PathOf(key);
        if (System.IO.File.Exists(path)) System.IO.File.Delete(path);
    }
}

// Thrown when a key (or a tag inside it) was never saved, as ES2 does when loading missing data.
public class ES2KeyNotFoundException : Exception
{
    public ES2KeyNotFoundException(string message) : base(message) { }
}
