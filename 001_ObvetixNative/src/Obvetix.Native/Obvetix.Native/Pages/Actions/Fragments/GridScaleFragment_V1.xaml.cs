/*
 * Code-behind for a view defined in XAML that derives from BaseContentView; it adds no logic of
 * its own beyond passing its class name to the base constructor and loading its markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Layouts;

using Newtonsoft.Json;

using Obvetix.Native.Behaviors;
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Pages.Actions;

using Maui.PancakeView;

using Obvetix.Native.Resources;
using System.Resources;

namespace Obvetix.Native.Pages.Actions.Fragments
{
    public partial class GridScaleFragment_V1: BaseContentView
    {
        /// <summary>
        /// The base receives the class name through nameof, so renaming the class also changes the
        /// string passed.
        /// </summary>
        public GridScaleFragment_V1()
            : base(nameof(GridScaleFragment_V1))
        {
            // The MAUI build generates InitializeComponent from the matching XAML file, and the
            // call creates the view's elements only after the base constructor has finished.
            InitializeComponent();
        }
    }
}
