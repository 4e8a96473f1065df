// Stand-in for Easy Save 2's ES2Writer (library not available here): tagged values collected, written to the key's file by Save.
using System;
using System.Collections.Generic;

public class ES2Writer : IDisposable
{
    readonly string key;
    readonly List<ES2Store.Entry> entries = new List<ES2Store.Entry>();

    ES2Writer(string key) { this.key = key; }

    public static ES2Writer Create(string key) { return new ES2Writer(key); }

    public void Write<T>(T value, string tag)
    {
        entries.RemoveAll(e => e.Tag == tag);
        entries.Add(new ES2Store.Entry(tag, ES2Store.Format(value, typeof(T))));
    }

    // Tags already in the file and not written again are kept.
    public void Save() { ES2Store.WriteTags(key, entries, true); }

    public void Dispose() { }
}
