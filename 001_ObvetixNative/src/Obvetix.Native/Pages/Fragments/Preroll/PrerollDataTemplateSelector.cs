using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data.Models.UI;

namespace Obvetix.Native.Pages.Fragments.Preroll;

public class PrerollDataTemplateSelector : BaseDataTemplateSelector
{
    public DataTemplate SplashItemTemplate { get; set; }
    public DataTemplate ImageViewerFragmentItemTemplate { get; set; }
    public DataTemplate WebFragmentItemTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(
        object item,
        BindableObject container
    )
    {
        return ExecuteFunction(
            nameof(OnSelectTemplate),
            () =>
            {
                if (item is PrerollDataInfo info)
                {
                    switch (info.PrerollDataType)
                    {
                        case PrerollViewType.ImageViewer:
                            return ImageViewerFragmentItemTemplate;
                        case PrerollViewType.WebViewer:
                            return WebFragmentItemTemplate;
                        case PrerollViewType.Splash:
                        default:
                            return SplashItemTemplate;
                    }
                }

                return SplashItemTemplate;
            },
            null,
            false
        );
    }
}
