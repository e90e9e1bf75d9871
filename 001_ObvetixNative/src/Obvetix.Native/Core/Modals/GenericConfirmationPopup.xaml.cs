/*
 * Shows a confirmation popup whose title, body and button labels come from the constructor and are
 * exposed as bindable properties on the popup itself. The popup is its own binding context.
 * Confirm and deny buttons run async callbacks supplied by the caller through lazily created
 * commands. A separate dismiss command pops the popup. The deny button is hidden when no deny
 * callback is given, and the back button is blocked when the popup is not dismissable.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.ViewModels.Interfaces;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Threading.Tasks;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls.Xaml;

namespace Obvetix.Native.Modals;
public partial class GenericConfirmationPopup : BasePopupPage, IConfirmationPopupViewModel
{
    #region Members

    private string _textTitle;
    private string _textBody;
    private string _textConfirmButtonText;
    private string _textDenyButtonText;
    private bool _canDismiss;

    private IAsyncRelayCommand _confirmCommand;
    private IAsyncRelayCommand _denyCommand;
    private IAsyncRelayCommand _dismissCommand;

    #endregion
    #region Constructors

    public GenericConfirmationPopup(string title, string body, string acceptButtonText, Func<Task> confirmFunc, string denyButtonText = null, Func<Task> denyFunc = null, bool isDismissable = true)
    {
        // InitializeComponent must run first so that denyButton exists before InitializeUI touches
        // it, and setting BindingContext to this makes the XAML bindings resolve against the
        // properties below.
        InitializeComponent();
        BindingContext = this;

        Text_Title = title;
        Text_Body = body;
        CanDismiss = isDismissable;
        Text_ConfirmButtonText = acceptButtonText;
        Text_DenyButtonText = denyButtonText;
        ConfirmFunc = confirmFunc;
        DenyFunc = denyFunc;
        // InitializeUI reads DenyFunc only once, here, so it must follow the callback assignments;
        // assigning DenyFunc later does not change the deny button's visibility.
        InitializeUI();
    }

    #endregion
    #region Properties

    public string Text_Title
    {
        get { return _textTitle; }
        set
        {
            SetProperty(ref _textTitle, value);
        }
    }

    public string Text_Body
    {
        get { return _textBody; }
        set
        {
            SetProperty(ref _textBody, value);
        }
    }

    public string Text_ConfirmButtonText
    {
        get { return _textConfirmButtonText; }
        set
        {
            SetProperty(ref _textConfirmButtonText, value);
        }
    }

    public string Text_DenyButtonText
    {
        get { return _textDenyButtonText; }
        set
        {
            SetProperty(ref _textDenyButtonText, value);
        }
    }

    public bool CanDismiss
    {
        get { return _canDismiss; }
        set
        {
            SetProperty(ref _canDismiss, value);
        }
    }

    public Func<Task> ConfirmFunc { get; set; }
    public Func<Task> DenyFunc { get; set; }

    #endregion
    #region Commands

    public IAsyncRelayCommand ConfirmCommand
    {
        get
        {
            // The command is created on first read and then cached, so every binding that reads
            // this property gets the same instance.
            return _confirmCommand ?? (_confirmCommand = new AsyncRelayCommand(ConfirmAsync));
        }
    }

    protected Task ConfirmAsync()
    {
        return ExecuteMethodAsync("ConfirmAsync", async () =>
        {
            // A null callback makes confirm a no-op. Neither this method nor DenyAsync pops the
            // popup itself; in this class only DismissAsync calls the popup navigation.
            if (ConfirmFunc != null)
            {
                await ConfirmFunc();
            }
        }, null, false);
    }

    public IAsyncRelayCommand DenyCommand
    {
        get
        {
            return _denyCommand ?? (_denyCommand = new AsyncRelayCommand(DenyAsync));
        }
    }

    protected Task DenyAsync()
    {
        return ExecuteMethodAsync("DenyAsync", async () =>
        {
            if (DenyFunc != null)
            {
                await DenyFunc();
            }
        }, null, false);
    }

    public IAsyncRelayCommand DismissCommand
    {
        get
        {
            return _dismissCommand ?? (_dismissCommand = new AsyncRelayCommand(DismissAsync));
        }
    }

    protected Task DismissAsync()
    {
        return ExecuteMethodAsync("DismissAsync", async () =>
        {
            await API.PopupNavigation.PopIfNecessaryAsync();
        }, null, false);
    }

    #endregion
    #region Methods

    protected void InitializeUI()
    {
        ExecuteMethod("InitializeUI", () =>
        {
            if (DenyFunc == null)
            {
                // A missing deny callback leaves only the confirm button; the button is only ever
                // hidden here, never shown again.
                denyButton.IsVisible = false;
            }
        }, (Action<Exception>)null, false);
    }

    protected override bool OnBackButtonPressed()
    {
        return ExecuteFunction("OnBackButtonPressed", () =>
        {
            // MAUI treats a true result as handled, so when CanDismiss is false the lambda yields
            // true and the back press does not close the popup; when CanDismiss is true it yields
            // false and default back handling proceeds.
            return !CanDismiss;
        }, null, false);
    }

    #endregion

}
