/*
 * Carries the previous and current positions of a multi-view change. The constructor takes them in
 * that order, and both stay settable afterwards.
 */
using Obvetix.Native.Core;
using Obvetix.Native.Core.Enums;
using Obvetix.Native.Core.Utilities;
using Suzy.SDK.Models;

namespace Obvetix.Native.Data.Models.UI
{
    public class MultiViewPositionChangedEventArgs
    {
        public MultiViewPositionChangedEventArgs(int previousPosition, int currentPosition)
        {
            PreviousPosition = previousPosition;
            CurrentPosition = currentPosition;
        }

        public int PreviousPosition { get; set; }

        public int CurrentPosition { get; set; }
    }
}
