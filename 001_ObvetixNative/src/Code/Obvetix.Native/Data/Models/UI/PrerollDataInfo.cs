/*
 * Pairs a preroll view type with its preroll view model, both set through SetProperty.
 */
using Obvetix.Native.Core;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Data.Models.UI
{
    public class PrerollDataInfo : PropertyClass
    {
        #region - Private Properties and Fields -
        PrerollViewType _prerollDataType;
        PrerollViewModel _viewModel;
        #endregion

        public PrerollViewType PrerollDataType
        {
            get => _prerollDataType;
            set => SetProperty(ref _prerollDataType, value);
        }

        public PrerollViewModel ViewModel
        {
            get => _viewModel;
            set => SetProperty(ref _viewModel, value);
        }
    }
}
