/*
 * Switches a numeric open-ended action to a vertical layout when either side label cannot fit its
 * text. Each label is checked once, on its first Width change, by comparing the width its text
 * needs with no limits against the width it was given. A label that is too narrow sets
 * IsVerticalNumericLayout on the shared view model, and nothing here ever sets it back to false.
 */
using System;
using Obvetix.Native.ViewModels.Actions;

namespace Obvetix.Native.Pages.Actions.Fragments
{
    public partial class ActionNumericOpenEndedFragment : Obvetix.Native.Core.Elements.BaseActionContentView
    {
        /// <summary>
        /// Null when the base ViewModel is not an ActionOpenEndedViewModel.
        /// </summary>
        public ActionOpenEndedViewModel OpenEndedViewModel => ViewModel as ActionOpenEndedViewModel;

        public ActionNumericOpenEndedFragment(): base(nameof(ActionNumericOpenEndedFragment))
        {
            InitializeComponent();

            // The handlers are attached after InitializeComponent because the named labels exist
            // only from then on.
            trailingLabel.PropertyChanged += TrailingLabelOnPropertyChanged;
            leadingLabel.PropertyChanged += LeadingLabelOnPropertyChanged;
        }

        private void LeadingLabelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ExecuteMethod(nameof(LeadingLabelOnPropertyChanged), () =>
            {
                if (e.PropertyName == WidthProperty.PropertyName)
                {
                    // Unsubscribes before any other check, so the label is measured only on its
                    // first width report, even when its text is empty.
                    leadingLabel.PropertyChanged -= LeadingLabelOnPropertyChanged;
                

                    if (String.IsNullOrWhiteSpace(leadingLabel?.Text))
                    {
                        return;
                    }
                
                    // Example: text that needs 140 units in a label laid out at 100 gives 140 >
                    // 100, so the layout turns vertical.
                    var requestedWidth = leadingLabel.Measure(Double.PositiveInfinity, Double.PositiveInfinity).Request.Width;
                    var width = leadingLabel.Width;

                    if (requestedWidth > width)
                    {
                        if (OpenEndedViewModel.IsVerticalNumericLayout == false)
                        {
                            OpenEndedViewModel.IsVerticalNumericLayout = true;
                        }
                    }
                }
            });

        }

        
        private void TrailingLabelOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ExecuteMethod(nameof(TrailingLabelOnPropertyChanged), () =>
            {
                if (e.PropertyName == WidthProperty.PropertyName)
                {
                    // The same one-shot check as for the leading label.
                    trailingLabel.PropertyChanged -= TrailingLabelOnPropertyChanged;

                    if (String.IsNullOrWhiteSpace(trailingLabel?.Text))
                    {
                        return;
                    }
                
                    var requestedWidth = trailingLabel.Measure(Double.PositiveInfinity, Double.PositiveInfinity).Request.Width;
                    var width = trailingLabel.Width;

                    if (requestedWidth > width)
                    {
                        if (OpenEndedViewModel.IsVerticalNumericLayout == false)
                        {
                            OpenEndedViewModel.IsVerticalNumericLayout = true;
                        }
                    }
                }
            });
        }

    }
}
