using System.ComponentModel;
using Microsoft.Maui.Controls;

namespace Obvetix.Native.Controls.Interfaces
{
    /// <summary>
    /// Anything that has some form of an entry can be part of the compose events. If it's a segment, rating, we return the actual
    /// updated entry when focus changes.
    /// </summary>
    public interface IComposeEntries
    {
        /// <summary>
        /// Implementers of this interface will return the actual entry being modified by the content.
        /// </summary>
        Entry Entry { get; }

        /// <summary>
        /// Receives the element a touch came from; the return value decides whether editing ends.
        /// </summary>
        bool ShouldTouchEndEditing(VisualElement touchSourceElement);

        bool HasFocusedEntry { get; }

        /// <summary>
        /// Lets holders of the interface observe property changes without the concrete type.
        /// </summary>
        event PropertyChangedEventHandler PropertyChanged;
    }
}
