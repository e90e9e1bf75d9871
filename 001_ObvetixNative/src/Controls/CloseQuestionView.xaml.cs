/*
 * Code-behind for a XAML view that loads its markup when constructed.
 */
using Obvetix.Native.ViewModels.Interfaces;

namespace Obvetix.Native.Controls;

public partial class CloseQuestionView
{
    /// <summary>
    /// The base constructor receives this class's name and runs before InitializeComponent.
    /// </summary>
    public CloseQuestionView() : base(nameof(CloseQuestionView)) => InitializeComponent();
}
