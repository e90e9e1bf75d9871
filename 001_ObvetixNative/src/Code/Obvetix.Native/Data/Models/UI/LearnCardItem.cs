/*
 * Holds the content and state of one learn card: heading, body, button label, background colour,
 * emblem kind, visibility, a tap command and a close command. Every property goes through
 * SetProperty. Nothing in this class runs the commands or links CloseCardCommand to IsCardVisible,
 * so whoever builds the card wires both.
 */
using System.Windows.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    public class LearnCardItem : PropertyClass
    {
        #region - Private Properties and Fields -
        string _learnH1;
        string _learnBody;
        string _learnButton;
        Color _backgroundColor;
        ICommand _tapCommand;
        /// <summary>
        /// Typed as the concrete MAUI Command rather than ICommand like the tap command. That gives
        /// whoever holds it access to ChangeCanExecute.
        /// </summary>
        Command _closeCardCommand;
        LearnCardEmblemKind _emblemKind;
        bool _isCardVisible;
        #endregion
        #region - Public Properties -
        public string LearnH1
        {
            get => _learnH1;
            set => SetProperty(ref _learnH1, value);
        }

        public string LearnBody
        {
            get => _learnBody;
            set => SetProperty(ref _learnBody, value);
        }

        public string LearnButton
        {
            get => _learnButton;
            set => SetProperty(ref _learnButton, value);
        }

        public Color BackgroundColor
        {
            get => _backgroundColor;
            set => SetProperty(ref _backgroundColor, value);
        }

        public ICommand TapCommand
        {
            get => _tapCommand;
            set => SetProperty(ref _tapCommand, value);
        }

        public Command CloseCardCommand
        {
            get => _closeCardCommand;
            set => SetProperty(ref _closeCardCommand, value);
        }

        public LearnCardEmblemKind EmblemKind
        {
            get => _emblemKind;
            set => SetProperty(ref _emblemKind, value);
        }

        /// <summary>
        /// Stored flag only. Hiding the card on close is left to the command's owner.
        /// </summary>
        public bool IsCardVisible
        {
            get => _isCardVisible;
            set => SetProperty(ref _isCardVisible, value);
        }
        #endregion
    }
}
