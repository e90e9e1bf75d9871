/*
 * Adds one public, settable in-memory stream property to the multiple-choice page's partial class,
 * with no other logic.
 */
namespace Obvetix.Native.Pages.Actions;

using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using global::Controls.UserDialogs.Maui;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    #region Properties

    /// <summary>
    /// With no initializer it stays null until a caller assigns a stream, and nothing in this part
    /// disposes or resets it.
    /// </summary>
    public MemoryStream PhoneVideoMemoryStream { get; set; }

    #endregion Properties
}
