// Stand-in for UnityScript.Lang.Array (UnityScript runtime, not available here): a list-backed dynamic array of objects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    [Serializable]
    public class Array : IEnumerable
    {
        List<object> items = new List<object>();

        public Array() { }

        public int length { get { return items.Count; } }

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        // Appends the value and returns the new length.
        public int Push(object value) { items.Add(value); return items.Count; }

        public void RemoveAt(int index) { items.RemoveAt(index); }

        // A built-in array of that element type holding the items (converted where they are not already of it).
        public System.Array ToBuiltin(Type type)
        {
            System.Array result = System.Array.CreateInstance(type, items.Count);
            for (int i = 0; i < items.Count; i++)
                result.SetValue(Boo.Lang.Runtime.RuntimeServices.Coerce(items[i], type), i);
            return result;
        }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
