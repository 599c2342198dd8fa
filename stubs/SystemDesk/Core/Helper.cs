// Stand-in for the host SystemDesk's core helper collections (torneTec.SystemDesk.Core.Helper).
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
