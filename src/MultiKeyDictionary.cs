/*
 * Maps a pair of keys to a value by nesting one dictionary inside another.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>>
{
    public new Dictionary<T2, T3> this[T1 key]
    {
        get
        {
            // Reading a missing key adds an empty inner dictionary, so the getter changes the
            // dictionary.
            if (!this.ContainsKey(key))
                this.Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> value;
            this.TryGetValue(key, out value);
            return value;
        }
    }

    public bool ContainsKey(T1 key1, T2 key2)
    {
        Dictionary<T2, T3> subdict;
        this.TryGetValue(key1, out subdict);
        if (subdict == null) return false;
        return subdict.ContainsKey(key2);
    }
}
