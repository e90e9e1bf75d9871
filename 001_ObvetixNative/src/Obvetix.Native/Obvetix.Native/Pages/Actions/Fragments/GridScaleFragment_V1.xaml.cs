using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Media;
using Microsoft.Maui.Layouts;

using Newtonsoft.Json;

using Obvetix.Native.Behaviors;
using Obvetix.Native.Controls;
using Obvetix.Native.Controls.Buttons;
using Obvetix.Native.Controls.Modals;
using Obvetix.Native.Controls.Inputs;
using Obvetix.Native.Controls.Inputs.Search;
using Obvetix.Native.Core.Elements;
using Obvetix.Native.Core.Models;
using Obvetix.Native.Data;
using Obvetix.Native.Data.Actions;
using Obvetix.Native.Data.Behavior;
using Obvetix.Native.Data.Extensions;
using Obvetix.Native.Data.Logging.Events;
using Obvetix.Native.Data.Logging.Events.Actions;
using Obvetix.Native.Data.Models;
using Obvetix.Native.Data.Models.Action;
using Obvetix.Native.Data.Models.Error;
using Obvetix.Native.Data.Models.UI;
using Obvetix.Native.Data.ResponseModels;
using Obvetix.Native.Data.Tasks;
using Obvetix.Native.Interfaces;
using Obvetix.Native.Pages.Actions;

using PancakeView;

using Obvetix.Native.Resources;
using System.Resources;

namespace Obvetix.Native.Pages.Actions.Fragments
{
    public partial class GridScaleFragment_V1: BaseContentView
    {
        public GridScaleFragment_V1()
            : base(nameof(GridScaleFragment_V1))
        {
            InitializeComponent();
        }
    }
}
