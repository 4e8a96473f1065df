// Stand-in for Easy Save 2's ES2Reader (library not available here): reads the tagged values of a key's file.
using System;
using System.Collections.Generic;

public class ES2Reader : IDisposable
{
    readonly string key;
    readonly List<ES2Store.Entry> entries;

    ES2Reader(string key) { this.key = key; entries = ES2Store.ReadAll(key); }

    // Throws ES2KeyNotFoundException when the key has no file.
    public static ES2Reader Create(string key) { return new ES2Reader(key); }

    // Throws ES2KeyNotFoundException when the tag was never written.
    public T Read<T>(string tag)
    {
        foreach (ES2Store.Entry e in entries)
            if (e.Tag == tag) return (T)ES2Store.Parse(e.Value, typeof(T), key);
        throw new ES2KeyNotFoundException("ES2: no tag '" + tag + "' in the data saved with the key '" + key + "'.");
    }

    public void Dispose() { }
}
