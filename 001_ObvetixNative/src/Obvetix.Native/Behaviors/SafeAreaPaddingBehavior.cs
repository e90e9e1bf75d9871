/*
 * Declares a page behavior for Android views that carries an IsTopOnly flag.
 */
using Obvetix.Native.Core;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Behaviors
{
    public class SafeAreaPaddingBehavior : PlatformBehavior<Page, Android.Views.View>
    {
        public bool IsTopOnly { get; set; }
    }
}
