using Obvetix.Native.Core;
using System;

namespace Obvetix.Native.Data.Models.UI
{
    /// <summary>
    /// Holds when missions were last retrieved, in UTC, and a swatch offset.
    /// </summary>
    public class State : PropertyClass
    {
        public DateTimeOffset? MissionsRetrievedUTC { get; set; }

        public int SwatchOffset { get; set; }
    }
}
