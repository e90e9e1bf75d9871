/*
 * An Image subclass with two bindable command properties that runs FinishCommand whenever the
 * control raises Loaded, but only while a binding context is set. OnBindingContextChanged attaches
 * OnLoaded when a context exists and detaches it when the context is cleared. Both handlers run
 * their bodies through CoreUtility wrappers, which receive a "Class.Method" name. ErrorCommand is
 * declared and bindable like FinishCommand.
 */
using System.Windows.Input;
using Obvetix.Native.Core.Utilities;

namespace Obvetix.Native.Controls;

public class CachedImage : Image
{
    #region Statics

    public static readonly BindableProperty ErrorCommandProperty = BindableProperty.Create(
        nameof(ErrorCommand),
        typeof(ICommand),
        typeof(CachedImage),
        null,
        BindingMode.OneWay);
    public static readonly BindableProperty FinishCommandProperty = BindableProperty.Create(
        nameof(FinishCommand),
        typeof(ICommand),
        typeof(CachedImage),
        null,
        BindingMode.OneWay);

    #endregion

    #region Accessors

    public ICommand ErrorCommand
    {
        get => (ICommand)GetValue(ErrorCommandProperty);
        set => SetValue(ErrorCommandProperty, value);
    }
    
    public ICommand FinishCommand
    {
        get => (ICommand)GetValue(FinishCommandProperty);
        set => SetValue(FinishCommandProperty, value);
    }

    #endregion

    #region Event Handlers

    protected override void OnBindingContextChanged()
    {
        CoreUtility.ExecuteMethod(
            nameof(CachedImage) + "." + nameof(OnBindingContextChanged),
            () =>
            {
                base.OnBindingContextChanged();

                if (BindingContext is not null)
                {
                    // Removing the handler before adding it leaves one subscription after repeated
                    // context changes, so FinishCommand runs once per Loaded event.
                    Loaded -= OnLoaded;
                    Loaded += OnLoaded;
                }
                else
                {
                    // With no context, OnLoaded is detached, so a later load does not run the
                    // command.
                    Loaded -= OnLoaded;
                }
            });
    }

    private async void OnLoaded(object sender, EventArgs e)
    {
        await CoreUtility.ExecuteMethodAsync(
            nameof(CachedImage) + "." + nameof(OnLoaded),
            async () =>
            {
                // The command runs with a null parameter, and a null FinishCommand is skipped.
                FinishCommand?.Execute(null);
            });
    }
    #endregion
}
