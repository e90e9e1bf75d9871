namespace Obvetix.Native.Core
{
    /// <summary>
    /// A stack that can also be searched like a list (last pushed first).
    /// </summary>
    public class ListStack<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Count => _items.Count;

        public void Push(T item) => _items.Add(item);

        /// <summary>
        /// Removes and returns the last pushed item, or the default when the stack is empty.
        /// </summary>
        public T Pop()
        {
            if (_items.Count == 0)
                return default;

            T item = _items[^1];
            _items.RemoveAt(_items.Count - 1);
            return item;
        }

        public IEnumerator<T> GetEnumerator() => Enumerable.Reverse(_items).GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
