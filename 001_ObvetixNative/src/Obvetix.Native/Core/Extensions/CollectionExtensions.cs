namespace Obvetix.Native.Core
{
    public static class CollectionExtensions
    {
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
