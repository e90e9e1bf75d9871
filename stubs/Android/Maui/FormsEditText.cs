// Stands in for MAUI's Android compatibility edit text (Microsoft.Maui.Controls.Compatibility.Platform.Android).
namespace Microsoft.Maui.Controls.Compatibility.Platform.Android
{
    public class FormsEditText : AndroidX.AppCompat.Widget.AppCompatEditText
    {
        public FormsEditText(global::Android.Content.Context? context) : base(context) { }
    }
}
