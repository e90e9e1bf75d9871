namespace Obvetix.Native.UITests.Data;

// The attached property the XAML sets as uiTests:Automation.Id (LoadingPopup): it names the element for the UI tests.
public static partial class Automation
{
    public static readonly BindableProperty IdProperty = BindableProperty.CreateAttached("Id", typeof(string), typeof(Automation), null,
        propertyChanged: (bindable, oldValue, newValue) => ((Element)bindable).AutomationId = (string)newValue);

    public static string GetId(BindableObject bindable) => (string)bindable.GetValue(IdProperty);

    public static void SetId(BindableObject bindable, string value) => bindable.SetValue(IdProperty, value);
}
