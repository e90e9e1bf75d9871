/*
 * Holds one selectable option for a popup: its display text and its checked state, each written
 * through the inherited SetProperty. FlagMissionPopupViewModel builds four of these and flips
 * IsChecked itself when one is tapped.
 */
using Obvetix.Native.Core;

namespace Obvetix.Native.ViewModels
{
    public class CheckboxOption : PropertyClass
    {
        #region Fields

        private bool _isChecked;
        private string _text;
        #endregion

        #region Properties
        public bool IsChecked
        {
            get
            {
                return _isChecked;
            }
            set
            {
                SetProperty(ref _isChecked, value);
            }
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                SetProperty(ref _text, value);
            }
        }

        #endregion
    }
}
