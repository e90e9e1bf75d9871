/*
 * Holds the display state for a points pill: whether progress shows, the percent toward the next
 * reward, its colour and a tap command. Every setter goes through the base class's SetProperty,
 * and PercentToNextReward is stored exactly as given, with no clamping.
 */
using System.Windows.Input;
using Obvetix.Native.Core;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Data.Models.UI
{
    public class PointsPillProgressData : PropertyClass
    {
        bool _shouldShowProgress;
        double _percentToNextReward;
        Color _progressColor;
        ICommand _tapCommand;

        public bool ShouldShowProgress
        {
            get => _shouldShowProgress;
            set => SetProperty(ref _shouldShowProgress, value);
        }

        public double PercentToNextReward
        {
            get => _percentToNextReward;
            set => SetProperty (ref _percentToNextReward, value);
        }

        public Color ProgressColor
        {
            get => _progressColor;
            set => SetProperty (ref _progressColor, value);
        }

        public ICommand TapCommand
        {
            get => _tapCommand;
            set => SetProperty(ref _tapCommand, value);
        }
    }
}
