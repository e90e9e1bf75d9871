using Realms;

namespace Obvetix.Native.Core
{
    /// <summary>
    /// Copies of stored objects that can be read and changed after their database is closed.
    /// </summary>
    public static class _RealmExtensions
    {
        public static T ToDisconnectedRealmObject<T>(this T model) where T : RealmObject
        {
            if (model == null)
                return null;

            var copy = (T)Activator.CreateInstance(model.GetType());
            foreach (var property in model.GetType().GetProperties().Where(p => p.CanRead && p.CanWrite))
                property.SetValue(copy, property.GetValue(model));

            return copy;
        }

        public static List<T> ToDisconnectedRealmObjects<T>(this List<T> models) where T : RealmObject
        {
            return models?.Select(x => x.ToDisconnectedRealmObject()).ToList();
        }
    }
}
