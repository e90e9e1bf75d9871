/*
 * Holds one state or province record as plain string fields: its own id, its country id, long and
 * short names, and a code.
 */
using System.Collections.Concurrent;
using CommunityToolkit.Mvvm.ComponentModel;
using Obvetix.Native.Core;

namespace Obvetix.Native.Data.Models.UI
{
    public class StateProvience : PropertyClass
    {
        public StateProvience()
        {
        }

        /// <summary>
        /// These auto-properties store values directly and do not call SetProperty when set.
        /// </summary>
        public string state_id { get; set; }
        public string country_id { get; set; }
        public string state_long { get; set; }
        public string state_short { get; set; }
        public string code { get; set; }
    }
}
