// Stand-in for the host SystemDesk's core helper collections (torneTec.SystemDesk.Core.Helper): read-only and empty
// sets (their callers only read them: the stand-in does not guard them against changes), a dictionary that answers
// missing keys with a default value, and the multi-map Add.
namespace torneTec.SystemDesk.Core.Helper
{
    /// <summary>A read-only set: a copy of the given set.</summary>
    public class ReadOnlySet<T> : HashSet<T>
    {
        public ReadOnlySet(ISet<T> set)
            : base(set)
        {
        }
    }

    /// <summary>An empty set.</summary>
    public class EmptySet<T> : HashSet<T>
    {
    }

    /// <summary>A dictionary whose indexer (through IDictionary) returns a default value for keys it does not hold.</summary>
    public class DefaultValueDictionary<TKey, TValue> : Dictionary<TKey, TValue>, IDictionary<TKey, TValue>
    {
        private readonly TValue defaultValue;

        public DefaultValueDictionary(IDictionary<TKey, TValue> inner, TValue defaultValue)
            : base(inner)
        {
            this.defaultValue = defaultValue;
        }

        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            get => TryGetValue(key, out var value) ? value : defaultValue;
            set => this[key] = value;
        }
    }

    public static class MultiMapExtensions
    {
        /// <summary>Adds a value to the set of the key, creating the set when the key has none yet.</summary>
        public static void Add<TKey, TValue>(this IDictionary<TKey, ISet<TValue>> multiMap, TKey key, TValue value)
        {
            if (!multiMap.TryGetValue(key, out var values))
            {
                values = new HashSet<TValue>();
                multiMap[key] = values;
            }
            values.Add(value);
        }
    }
}
