namespace Obvetix.Native.UITests.Data;

// The automation id a view sets as an attached property in XAML (uiTests:Automation.Id, LoadingPopup): the element's AutomationId.
public static partial class Automation
{
    public static readonly BindableProperty IdProperty = BindableProperty.CreateAttached("Id", typeof(string), typeof(Automation), null,
        propertyChanged: (bindable, _, value) => ((Element)bindable).AutomationId = (string)value);

    public static string GetId(BindableObject bindable) => (string)bindable.GetValue(IdProperty);

    public static void SetId(BindableObject bindable, string value) => bindable.SetValue(IdProperty, value);
}
