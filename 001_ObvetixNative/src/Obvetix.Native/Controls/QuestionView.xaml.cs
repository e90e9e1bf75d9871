/*
 * Code-behind for a content view that loads its XAML layout and exposes two localized link labels,
 * one for viewing media and one for a URL.
 */
using Obvetix.Native.Core;
using Obvetix.Native.UITests.Data;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.Controls.Buttons;
using System.Runtime.CompilerServices;

namespace Obvetix.Native.Controls;

public partial class QuestionView : BaseContentView
{
    public QuestionView() : base(nameof(QuestionView))
    {
        // InitializeComponent builds the elements declared in the XAML markup for this view.
        InitializeComponent();
    }
    /// <summary>
    /// Computed on every get rather than stored, so each read calls Localize again.
    /// </summary>
    public string Text_ViewMedia => API.Language.Localize(
        I18NTokenSection.preroll,
        I18NToken.Preroll_Media_Splash_ViewMedia, "View Media");

    public string Text_ViewUrl => API.Language.Localize(
        I18NTokenSection.preroll,
        I18NToken.Preroll_Media_Splash_ViewUrl, "View URL");
}
