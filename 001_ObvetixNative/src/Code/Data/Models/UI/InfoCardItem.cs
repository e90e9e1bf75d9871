/*
 * Bindable data for one profile info card: the title, a label, single or multiple lines of text,
 * an editable flag and a navigation command. ItemType and NavigateCommandParameter are plain
 * auto-properties, so changing them raises no change notification.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Microsoft.Maui.Platform;
using Obvetix.Native.Core.Utilities;
using System.Windows.Input;

namespace Obvetix.Native.Data.Models.UI;

public class InfoCardItem : PropertyClass
{
    public InfoItemKind ItemType { get; set; }

    bool _isCardEditable;
    public bool IsCardEditable
    {
        get
        {
            return _isCardEditable;
        }
        set
        {
            SetProperty(ref _isCardEditable, value);
        }
    }

    ICommand _navigateCommand;
    public ICommand NavigateCommand
    {
        get
        {
            return _navigateCommand;
        }
        set
        {
            SetProperty(ref _navigateCommand, value);
        }
    }

    /// <summary>
    /// Meant to be paired with NavigateCommand when the card is tapped. Set it before binding,
    /// because it raises no change notification.
    /// </summary>
    public ProfilePageKind NavigateCommandParameter { get; set; }

    string _infoTitle;
    public string InfoTitle
    {
        get
        {
            return _infoTitle;
        }
        set
        {
            SetProperty(ref _infoTitle, value);
        }
    }

    string _infoLabel;
    public string InfoLabel
    {
        get
        {
            return _infoLabel;
        }
        set
        {
            SetProperty(ref _infoLabel, value);
        }
    }

    string _singleInfoText;
    public string SingleInfoText
    {
        get
        {
            return _singleInfoText;
        }
        set
        {
            SetProperty(ref _singleInfoText, value);
        }
    }

    /// <summary>
    /// A notification fires only when the whole list is replaced. Adding or removing items in the
    /// current List raises no notification.
    /// </summary>
    System.Collections.Generic.List<string> _multiInfoTexts;
    public System.Collections.Generic.List<string> MultiInfoTexts
    {
        get
        {
            return _multiInfoTexts;
        }
        set
        {
            SetProperty(ref _multiInfoTexts, value);
        }
    }
}
