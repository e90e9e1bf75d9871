/*
 * Hosts a full-size web browser whose page is set by the bindable WebUrl and which can be closed
 * through a bound CloseCommand. Changes to WebUrl go through OnPropertyChanged, which adds a
 * missing https scheme or blanks the value before handing it to the browser's Source. While a page
 * loads, the title label shows localized loading text, and it is cleared when navigation finishes.
 * Both navigation handlers run CloseCommand when the target URL contains CloseString. Every
 * handler and the refresh action run inside ExecuteMethod, tagged with their own names.
 */
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Enums;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using static Microsoft.Maui.Controls.BindableProperty;

namespace Obvetix.Native.Controls;

public partial class WebViewerFullView : BaseContentView
{
    public WebViewerFullView() : base(nameof(WebViewerFullView))
    {
        InitializeComponent();
    }

    #region PROPERTIES
    public static readonly BindableProperty WebUrlProperty =
        Create
        (
            "WebUrl",
            typeof(string),
            typeof(WebViewerFullView)
        );

    public static readonly BindableProperty CloseCommandProperty =
        Create
        (
            "CloseCommand",
            typeof(ICommand),
            typeof(WebViewerFullView)
        );

    public static readonly BindableProperty CloseStringProperty =
        Create
        (
            "CloseString",
            typeof(string),
            typeof(WebViewerFullView)
        );

    public string Text_Loading { get { return API.Language.Localize(I18NTokenSection.general, I18NToken.Generic_Loading, "Loading..."); } }

    Command? _refreshCommand;

    /// <summary>
    /// The command is created on first access and cached in the field, so every binding gets the
    /// same instance.
    /// </summary>
    public Command RefreshCommand => _refreshCommand ?? (_refreshCommand = new Command(Refresh));
    #endregion

    #region METHODS
    protected void Refresh() =>
        ExecuteMethod
        (
            nameof(Refresh),
            () =>
            {
                wvBrowser.Reload();
            }
        );
    #endregion

    #region PROPERTIES
    public string WebUrl
    {
        get => (string)GetValue(WebUrlProperty);
        set => SetValue(WebUrlProperty, value);
    }
    public ICommand CloseCommand
    {
        get => (ICommand)GetValue(CloseCommandProperty);
        set => SetValue(CloseCommandProperty, value);
    }
    public string CloseString
    {
        get => (string)GetValue(CloseStringProperty);
        set => SetValue(CloseStringProperty, value);
    }
    #endregion

    #region INVOKED EVENTS
    protected override void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
        ExecuteMethod
        (
            nameof(OnPropertyChanged),
            () =>
            {
                base.OnPropertyChanged(propertyName);
                // Parse Url for http:// and https://
                if (propertyName == WebUrlProperty.PropertyName)
                {
                    if (!string.IsNullOrEmpty(WebUrl) && !WebUrl.ToLower().StartsWith("http"))
                    {
                        if (WebUrl.Contains('.'))
                        {
                            WebUrl = $@"https://{WebUrl.TrimStart(':').TrimStart('/')}";
                        } else
                        {
                            WebUrl = string.Empty;
                        }
                    }

                    // The string is converted implicitly to a URL web view source.
                    wvBrowser.Source = WebUrl;
                }
            }
        );
    #endregion

    #region EVENTS
    void webViewOnNavigating(object sender, WebNavigatingEventArgs e) =>
        ExecuteMethod
        (
            nameof(webViewOnNavigating),
            () =>
            {
                lblTitle.Text = Text_Loading;
                // Intercept Close Url and fire close command to close view
                if (!string.IsNullOrEmpty(CloseString) && e.Url.Contains(CloseString))
                {
                    CloseCommand.Execute(null);
                }
            }
        );

    void webViewOnNavigated(object sender, WebNavigatedEventArgs e) =>
        ExecuteMethod
        (
            nameof(webViewOnNavigated),
            () =>
            {
                // Clearing the text removes the loading indicator once the page has finished,
                // whether it loaded or failed.
                lblTitle.Text = string.Empty;
                // Intercept Close Url and fire close command to close view
                if (!string.IsNullOrEmpty(CloseString) && e.Url.Contains(CloseString))
                {
                    CloseCommand.Execute(null);
                }
            }
        );
    #endregion
}
