// Stand-in for the host SystemDesk's core helper collections (torneTec.SystemDesk.Core.Helper): read-only and empty
// sets, a dictionary that answers missing keys with a default value, and the multi-map Add.
using System.Collections;

namespace torneTec.SystemDesk.Core.Helper
{
    /// <summary>A read-only view of a set: reading passes through, changing throws.</summary>
    public class ReadOnlySet<T> : ISet<T>
    {
        private readonly ISet<T> set;

        public ReadOnlySet(ISet<T> set)
        {
            this.set = set;
        }

        public int Count => set.Count;

        public bool IsReadOnly => true;

        public bool Contains(T item) => set.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => set.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => set.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => set.GetEnumerator();

        public bool IsProperSubsetOf(IEnumerable<T> other) => set.IsProperSubsetOf(other);

        public bool IsProperSupersetOf(IEnumerable<T> other) => set.IsProperSupersetOf(other);

        public bool IsSubsetOf(IEnumerable<T> other) => set.IsSubsetOf(other);

        public bool IsSupersetOf(IEnumerable<T> other) => set.IsSupersetOf(other);

        public bool Overlaps(IEnumerable<T> other) => set.Overlaps(other);

        public bool SetEquals(IEnumerable<T> other) => set.SetEquals(other);

        public bool Add(T item) => throw new NotSupportedException();

        void ICollection<T>.Add(T item) => throw new NotSupportedException();

        public void Clear() => throw new NotSupportedException();

        public bool Remove(T item) => throw new NotSupportedException();

        public void ExceptWith(IEnumerable<T> other) => throw new NotSupportedException();

        public void IntersectWith(IEnumerable<T> other) => throw new NotSupportedException();

        public void SymmetricExceptWith(IEnumerable<T> other) => throw new NotSupportedException();

        public void UnionWith(IEnumerable<T> other) => throw new NotSupportedException();
    }
}

namespace torneTec.SystemDesk.Core.Helper
{
    /// <summary>A dictionary whose indexer returns a default value for keys it does not hold.</summary>
    public class DefaultValueDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly IDictionary<TKey, TValue> inner;
        private readonly TValue defaultValue;

        public DefaultValueDictionary(IDictionary<TKey, TValue> inner, TValue defaultValue)
        {
            this.inner = inner;
            this.defaultValue = defaultValue;
        }

        public TValue this[TKey key]
        {
            get => inner.TryGetValue(key, out var value) ? value : defaultValue;
            set => inner[key] = value;
        }

        public ICollection<TKey> Keys => inner.Keys;

        public ICollection<TValue> Values => inner.Values;

        public int Count => inner.Count;

        public bool IsReadOnly => inner.IsReadOnly;

        public void Add(TKey key, TValue value) => inner.Add(key, value);

        public void Add(KeyValuePair<TKey, TValue> item) => inner.Add(item);

        public void Clear() => inner.Clear();

        public bool Contains(KeyValuePair<TKey, TValue> item) => inner.Contains(item);

        public bool ContainsKey(TKey key) => inner.ContainsKey(key);

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => inner.CopyTo(array, arrayIndex);

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => inner.GetEnumerator();

        public bool Remove(TKey key) => inner.Remove(key);

        public bool Remove(KeyValuePair<TKey, TValue> item) => inner.Remove(item);

        public bool TryGetValue(TKey key, out TValue value) => inner.TryGetValue(key, out value);

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>An immutable empty set.</summary>
    public class EmptySet<T> : ISet<T>
    {
        public int Count => 0;

        public bool IsReadOnly => true;

        public bool Add(T item) => throw new NotSupportedException("The empty set cannot be changed.");

        void ICollection<T>.Add(T item) => Add(item);

        public void Clear()
        {
        }

        public bool Contains(T item) => false;

        public void CopyTo(T[] array, int arrayIndex)
        {
        }

        public void ExceptWith(IEnumerable<T> other)
        {
        }

        public IEnumerator<T> GetEnumerator() => Enumerable.Empty<T>().GetEnumerator();

        public void IntersectWith(IEnumerable<T> other)
        {
        }

        public bool IsProperSubsetOf(IEnumerable<T> other) => other.Any();

        public bool IsProperSupersetOf(IEnumerable<T> other) => false;

        public bool IsSubsetOf(IEnumerable<T> other) => true;

        public bool IsSupersetOf(IEnumerable<T> other) => !other.Any();

        public bool Overlaps(IEnumerable<T> other) => false;

        public bool Remove(T item) => false;

        public bool SetEquals(IEnumerable<T> other) => !other.Any();

        public void SymmetricExceptWith(IEnumerable<T> other) => throw new NotSupportedException("The empty set cannot be changed.");

        public void UnionWith(IEnumerable<T> other) => throw new NotSupportedException("The empty set cannot be changed.");

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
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
