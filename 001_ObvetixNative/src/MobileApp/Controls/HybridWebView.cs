/*
 * Extends WebView with bindable Uri and Domain strings, a map of HTML replacements and a
 * FormSubmitted event. RaiseEvent forwards non-null strings to subscribers, and Cleanup detaches
 * every subscriber.
 */
using System;
using System.Collections.Generic;
using Obvetix.Native.Core.Utilities;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls;

public class HybridWebView : WebView
{
    public static readonly BindableProperty UriProperty = BindableProperty.Create(
        nameof(Uri),
        typeof(string),
        typeof(HybridWebView));

    public static readonly BindableProperty DomainProperty = BindableProperty.Create(
        nameof(Domain),
        typeof(string),
        typeof(HybridWebView));

    public event EventHandler<string> FormSubmitted;

    public string Uri
    {
        get => (string)GetValue(UriProperty);
        set => SetValue(UriProperty, value);
    }

    public string Domain
    {
        get => (string)GetValue(DomainProperty);
        set => SetValue(DomainProperty, value);
    }

    /// <summary>
    /// This is a plain property, not a bindable one, so it cannot be a binding target and changing
    /// it raises no notification.
    /// </summary>
    public Dictionary<string, string> HtmlReplacements { get; set; }

    public void Cleanup()
    {
        // Nulling the event removes all handlers at once, so later RaiseEvent calls reach nothing
        // until new handlers subscribe.
        CoreUtility.ExecuteMethod(nameof(HybridWebView) + "." + nameof(Cleanup),
            () => { FormSubmitted = null; });
    }

    public void RaiseEvent(string data)
    {
        CoreUtility.ExecuteMethod(nameof(HybridWebView) + "." + nameof(RaiseEvent),
            () =>
            {
                // Null data is ignored, but an empty string still reaches subscribers.
                if (data == null)
                {
                    return;
                }

                FormSubmitted?.Invoke(this, data);
            });
    }
}
