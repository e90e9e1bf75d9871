using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// Describes one row of a menu, with its text, badge, divider, caret, verification flags, kind,
    /// tap command and interactive state. Only CustomMargin, IsToggled and CheckBoxState go through
    /// SetProperty.
    /// </summary>
    public class MenuItem : PropertyClass
    {
        #region - Private Properties and Fields -
        Thickness _customMargin;
        bool _isToggled;
        CheckBoxState _checkBoxState;
        #endregion
        /// <summary>
        /// Sets BadgeType to None explicitly rather than relying on the enum's zero value.
        /// </summary>
        public MenuItem () => BadgeType = BadgeType.None;

        public string Title { get; set; }

        public string Subtext { get; set; }

        public FormattedString FormattedText { get; set; }

        public bool HasBottomDivider { get; set; }

        public bool HasCaret { get; set; }

        public bool IsItemVerified { get; set; }

        public bool IsVerifiable { get; set; }

        public MenuItemKind Kind { get; set; }

        public BadgeType BadgeType { get; set; }

        public ICommand OnTappedCommand { get; set; }

        public string AutomationId { get; set; }

        public Thickness CustomMargin
        {
            get => _customMargin;
            set => SetProperty(ref _customMargin, value);
        }

        /// <summary>
        /// IsToggled and CheckBoxState change while the row is shown, so they use SetProperty,
        /// unlike the fixed row settings above.
        /// </summary>
        public bool IsToggled
        {
            get => _isToggled;
            set => SetProperty(ref _isToggled, value);
        }

        public CheckBoxState CheckBoxState
        {
            get => _checkBoxState;
            set => SetProperty(ref _checkBoxState, value);
        }
    }
}
