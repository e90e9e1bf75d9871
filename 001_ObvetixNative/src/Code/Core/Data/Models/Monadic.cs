/*
 * Records which monadic variant of a mission was assigned, held as string ids, and the UTC time of
 * the assignment.
 */
using Obvetix.Native.Core;
using Suzy.SDK.Models;
using System;

namespace Obvetix.Native.Data.Models.UI
{
    public class Monadic : PropertyClass
    {
        public string MissionID { get; set; }
        
        public string MonadicVariantID { get; set; }

        public DateTimeOffset AssignedStampUtc { get; set; }
    }
}
