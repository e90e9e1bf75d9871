/*
 * Plain holder for a cell's mission id, title, description and colour; it raises no change
 * notifications.
 */
#nullable enable

using System;
using Microsoft.Maui.Graphics;

namespace Obvetix.Native.Data.Models.UI
{
    public class Cell
    {
        public Cell() { }
        public Guid? mission_id { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Color CellColor { get; set; }
    }
}
