/*
 * Empty abstract base for child items, adding nothing to PropertyClass.
 */
using Suzy.SDK.Models;
using CommunityToolkit.Mvvm.ComponentModel;
using Obvetix.Native.Core.Utilities;
using Obvetix.Native.Core;
using Microsoft.Maui.Graphics.Text;
using Suzy.SDK;
using Microsoft.Maui.Controls;
using Obvetix.Native.Core.Enums;

namespace Obvetix.Native.Data.Models.UI;

public abstract class ChildItemBase : PropertyClass
{
}
