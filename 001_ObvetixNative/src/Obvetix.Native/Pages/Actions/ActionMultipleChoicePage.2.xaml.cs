namespace Obvetix.Native.Pages.Actions;

using CommunityToolkit.Maui.Core.Primitives;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.Input;
using Controls.UserDialogs.Maui;
using Obvetix.Native.ObvetixNativeShared.Importers.UI;
using Obvetix.Native.ObvetixNativeShared.SharedModels.Data.UI;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ObvetixNativeShared.ObvetixNativeSharedHelpers;
using Obvetix.Native.ObvetixNativeShared.RealmManagers;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Shared.Protocols;
using Obvetix.Native.Shared.UriLinks;
using Obvetix.Native.ViewModels.Actions;
using Obvetix.Native.ViewModels.Interfaces;
using Obvetix.Native.ViewModels.Reports;
using SkiaSharp;
using SkiaSharp.Extended.UI.Controls;

public partial class ActionMultipleChoicePage : BaseContentPage<ActionMultipleChoiceViewModel>, IImageChoiceVisual
{
    #region Properties

    public MemoryStream PhoneVideoMemoryStream { get; set; }

    #endregion Properties
}
