using System.Collections;

namespace Obvetix.Native.Core
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// The items of any sequence as a list (to find an item's position).
        /// </summary>
        public static List<object> GetList(this IEnumerable items)
        {
            return items?.Cast<object>().ToList() ?? new List<object>();
        }

        /// <summary>
        /// A randomly chosen item of the list (the default when it is empty).
        /// </summary>
        public static T NextRandom<T>(this IReadOnlyList<T> items)
        {
            if (items == null || items.Count == 0)
                return default;

            return items[Random.Shared.Next(items.Count)];
        }
    }
}
