namespace Obvetix.Native.Core.Elements
{
    /// <summary>
    /// A card in a grid of <see cref="Columns"/> columns.
    /// </summary>
    public class FeatureContentView : ContentView
    {
        public static readonly BindableProperty ColumnsProperty =
            BindableProperty.Create(nameof(Columns), typeof(int), typeof(FeatureContentView), 1);

        public int Columns
        {
            get => (int)GetValue(ColumnsProperty);
            set => SetValue(ColumnsProperty, value);
        }
    }
}
