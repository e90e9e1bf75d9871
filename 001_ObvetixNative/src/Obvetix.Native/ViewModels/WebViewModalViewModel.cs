/*
 * Backs a modal web page. OnInit copies the URL from the parameter. The close command only runs
 * the CloseFunc the caller supplied; this class pops nothing itself, so dismissing the modal
 * depends on that callback.
 */
using System;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using Obvetix.Native.Core;
using Obvetix.Native.Core.Parameters;

namespace Obvetix.Native.ViewModels;

public class WebViewModalViewModel : BaseViewModel<WebPageParameters>
{
    #region Bindable Properties
    private string _url;
    public string Url
    {
        get { return _url; }
        set
        {
            SetProperty(ref _url, value);
        }
    }

    private string _closeString;
    public string CloseString
    {
        get { return _closeString; }
        set
        {
            SetProperty(ref _closeString, value);
        }
    }
    #endregion

    #region Commands
    private IAsyncRelayCommand _closeCommand;
    public IAsyncRelayCommand CloseCommand => _closeCommand ?? (_closeCommand = new AsyncRelayCommand(CloseModalAsync));

    private Task CloseModalAsync()
    {
        return ExecuteMethodAsync(nameof(CloseModalAsync), async () =>
        {
            // With no CloseFunc, the command finishes without closing anything.
            if (Parameter.CloseFunc != null)
            {
                await Parameter.CloseFunc();
            }
        });
    }
    #endregion

    #region Constructors
    public override void OnInit()
    {
        base.ExecuteMethod(nameof(OnInit), () =>
        {
            base.OnInit();
            Url = Parameter.URL;
        });
    }
    #endregion
}
