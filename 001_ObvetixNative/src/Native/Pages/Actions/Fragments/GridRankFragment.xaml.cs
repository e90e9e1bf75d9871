/*
 * Defines a content view that passes its name string to the base constructor, then loads its XAML
 * layout.
 */
namespace Obvetix.Native.Pages.Actions.Fragments;

using Core.Elements;

public partial class GridRankFragment : BaseContentView {
    public GridRankFragment() : base("GridRankFragment") {
        InitializeComponent();
    }
}
