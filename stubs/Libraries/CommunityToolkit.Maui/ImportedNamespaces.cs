// Stand-in for CommunityToolkit.Maui (not served): namespaces that app files import while calling nothing in
// them. Each holds one of the package's type names, empty, so that the import resolves.
namespace CommunityToolkit.Maui
{
    public static class ViewExtensions
    {
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    public static class Toast
    {
    }
}

namespace CommunityToolkit.Maui.Behaviors
{
    public class EventToCommandBehavior : Behavior<VisualElement>
    {
    }
}

namespace CommunityToolkit.Maui.Extensions
{
    public static class ColorAnimationExtensions
    {
    }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    public static class ColorConversionExtensions
    {
    }
}

namespace CommunityToolkit.Maui.Layouts
{
    public class UniformItemsLayout : Layout
    {
    }
}
