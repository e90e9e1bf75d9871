namespace Obvetix.Native.Core.Utilities
{
    /// <summary>
    /// Reads the app's resources (App.xaml and its merged dictionaries) from code.
    /// </summary>
    public static class ResourcesUtility
    {
        /// <summary>
        /// The color stored under the key, or <paramref name="defaultColor"/> when there is none.
        /// </summary>
        public static Color GetColorResource(string key, Color defaultColor, ResourceDictionary? resources = null)
        {
            return GetResource(key, resources) is Color color ? color : defaultColor;
        }

        /// <summary>
        /// The style stored under the key, or null.
        /// </summary>
        public static Style? GetStyleResource(string key, ResourceDictionary? resources = null)
        {
            return GetResource(key, resources) as Style;
        }

        private static object? GetResource(string key, ResourceDictionary? resources)
        {
            if (resources != null && resources.TryGetValue(key, out object value))
                return value;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }
    }
}
